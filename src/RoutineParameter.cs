/*
 * Maps one code-model method parameter to a DB2 routine parameter: its DB2 name, its mode (IN, OUT
 * or INOUT) and its DB2 data type. The constructor reads the parameter's source text to find its
 * passing mode, picks a starting data type from the CLR type and records both as defaults.
 * DiffersFromDefault compares current settings against them. WriteXml and LoadFromXml save and
 * restore the settings under a CLR_PARAM element. VisualBasicParameter swaps in Visual Basic
 * keywords and signature format.
 */
using System ;
using System . Xml ;
using System . IO ;
using System . Diagnostics ;
using System . Collections ;

using IBM . Data . Tools . Utilities . Common ;
using EnvDTE ;
namespace IBM.Data.Tools.CommandCache.nongui
{
public class RoutineParameter
{
/// <summary>
/// Only the exact string "Visual Basic" gives the Visual Basic subclass; any other language uses
/// the base class.
/// </summary>
public static RoutineParameter Create ( string language , ParameterSet parent , CodeParameter codeParameter , int order )
{
	if ( language . Equals ( "Visual Basic" ) )
	return new VisualBasicParameter ( parent , codeParameter , order ) ;
	return new RoutineParameter ( parent , codeParameter , order ) ;
}
public enum ParamElems
{
CLR_PARAM ,
CLR_NAME ,
CLR_TYPE ,
CLR_MODE ,
DB2_PARAM_NAME ,
DB2_PARAM_NODE ,
DB2_PARAM_TYPE_DECL ,
ORDER
}
public const string OutModeKeyword = "out" ;
public const string ByRefKeyword = "ByRef" ;
public const string ByValKeyword = "ByVal" ;

ParameterSet parent ;

CodeParameter vsParameter ;

int order ;

/// <summary>
/// dataType is the current choice and defaultDataType the baseline chosen at construction.
/// </summary>
Db2DataType dataType , defaultDataType ;
string db2ParamName ;
string db2ParamMode ;
string db2DefaultParamMode ;
string clrParamMode ;
SortedList possibleDataTypes ;
string displayClrParamMode ;
/// <summary>
/// Reads up to 10 characters at the parameter's start, lowercased, and checks for the language's
/// ref or out modifier plus a space. For example, Visual Basic "ByRef x As" becomes "byref x as"
/// and matches "byref ". The display keyword is stored as a side effect, but the return value is
/// always a C# keyword ("ref", "out" or ""), which ResolveDb2ParamMode relies on.
/// </summary>
public virtual string ComputeDisplayMode ( CodeParameter codeParameter )
{

TextPoint startPoint ;
startPoint = codeParameter . StartPoint ;
EditPoint editPoint ;
editPoint = startPoint . CreateEditPoint ( ) ;
string text ;
text = editPoint . GetText ( 10 ) . Trim ( ) . ToLower ( ) ;
if ( text . Trim ( ) . ToLower ( ) . StartsWith ( REFModifier . ToLower ( ) + " " ) )
{
	DisplayCLRParamMode = DisplayREFParamMode ;
	return RefKeyword ;
}
if ( text . StartsWith ( OUTModifier . ToLower ( ) + " " ) )
{
	DisplayCLRParamMode = DisplayOUTParamMode ;
	return OutModeKeyword ;
}
	// Anything without a recognised modifier, such as Visual Basic ByVal, is treated as input.
	DisplayCLRParamMode = DisplayINParamMode ;
	return InKeyword ;
}
public virtual string DisplayINParamMode
{
	get
	{
		return InKeyword ;
	}
}
public virtual string DisplayREFParamMode
{
	get
	{
		return RefKeyword ;
	}
}
public virtual string DisplayOUTParamMode
{
	get
	{
		return OutModeKeyword ;
	}
}
public const string RefKeyword = "ref" ;
public const string InKeyword = "" ;
public virtual string REFModifier
{
	get
	{
		return RefKeyword ;
	}
}
public virtual string OUTModifier
{
	get
	{
		return OutModeKeyword ;
	}
}
public virtual string INModifier
{
	get
	{
		return InKeyword ;
	}
}
public Db2DataType DefaultDataType
{
	get
	{
	return defaultDataType ;
	}
	set
	{
		defaultDataType = value ;
	}
}
public const string OutKeyword = "out" ;
public RoutineParameter ( ParameterSet parent , CodeParameter codeParameter , int order )
{
	this . VSParameter = codeParameter ;
	this . Order = order ;
	this . Parent = parent ;
	db2ParamName = SQLIdentifierFormatter . FormatUserIdentifier ( this . VSParameter . Name ) ;
	// Runs as a virtual call inside the base constructor, so a Visual Basic parameter already uses
	// the overridden modifiers here.
	clrParamMode = ComputeDisplayMode ( codeParameter ) ;
	possibleDataTypes = null ;
	string clrTypeName = null ;
	// Single skips the type-kind lookup and always goes through the name-based lookup below.
	if ( ! CLRDataTypeName . ToLower ( ) . Equals ( "system.single" ) && ! CLRDataTypeName . ToLower ( ) . Equals ( "single" ) )
	{
		possibleDataTypes = Db2DataType . ForCodeModelType ( codeParameter . Type . TypeKind , out clrTypeName ) ;
	}
	// The name-based lookup is the fallback whenever the type-kind lookup yields no list or no
	// type name.
	if ( clrTypeName == null || possibleDataTypes == null )
	{
		clrTypeName = CLRDataTypeName ;
		possibleDataTypes = Db2DataType . GetTypesForClrType ( CLRDataTypeName ) ;
	}
	// No candidates gives CHAR. Several candidates give VARCHAR for strings, BLOB for byte arrays,
	// otherwise the first entry in key order. One candidate is used as is.
	if ( possibleDataTypes . Count == 0 )
	{
		dataType = Db2DataType . FromTypeName ( Db2DataType . CharName ) ;
	}
	else if ( possibleDataTypes . Count > 1 )
	{
		if ( clrTypeName . Equals ( "System.String" ) )
		{
			dataType = (Db2DataType) possibleDataTypes [ Db2DataType . VarCharName ] ;
		}
		else if ( clrTypeName . Equals ( "byte[]" ) )
		{
			dataType = (Db2DataType) possibleDataTypes [ Db2DataType . BlobName ] ;
		}
		else
		{
			dataType = (Db2DataType) possibleDataTypes . GetByIndex ( 0 ) ;
		}
	}
	else
	{
		dataType = (Db2DataType) possibleDataTypes . GetByIndex ( 0 ) ;
	}
	// The clone is the baseline for DiffersFromDefault, while later Set calls change only
	// dataType.
	DefaultDataType = dataType . Clone ( ) ;
	ResolveDb2ParamMode ( ) ;
}
public string DB2ParamName
{
	get
	{
	return db2ParamName ;
	}
	set
	{
		db2ParamName = SQLIdentifierFormatter . FormatUserIdentifier ( value ) ;
	}
}
/// <summary>
/// Returns true on a blank DB2 name, a name that differs case-insensitively from the CLR name, a
/// changed mode or any changed type attribute. Unit counts only when both units are non-blank.
/// </summary>
public bool DiffersFromDefault ( )
{

Db2DataType current ;

if ( db2ParamName == null ) return true ;
if ( db2ParamName . Trim ( ) . Length == 0 ) return true ;
if ( ! db2ParamName . Trim ( ) . ToLower ( ) . Equals ( this . VSParameter . Name . Trim ( ) . ToLower ( ) ) ) return true ;
if ( db2ParamMode != db2DefaultParamMode ) return true ;

current = GetDataType ( ) ;
if ( ! current . Type . Equals ( this . DefaultDataType . Type ) ) return true ;
if ( current . Length != this . DefaultDataType . Length ) return true ;
if ( current . ForBitData != this . DefaultDataType . ForBitData ) return true ;
if ( current . Precision != this . DefaultDataType . Precision ) return true ;
if ( current . Scale != this . DefaultDataType . Scale ) return true ;
if ( current . ASCIISchema != this . DefaultDataType . ASCIISchema ) return true ;
if ( current . CCSIDLength != this . DefaultDataType . CCSIDLength ) return true ;
if ( current . EBCDICSchema != this . DefaultDataType . EBCDICSchema ) return true ;
if ( current . ForMixedData != this . DefaultDataType . ForMixedData ) return true ;
if ( current . NoCharSubType != this . DefaultDataType . NoCharSubType ) return true ;

if ( current . Unit == null || this . DefaultDataType . Unit == null ) return false ;
if ( current . Unit . Trim ( ) . Length == 0 || this . DefaultDataType . Unit . Trim ( ) . Length == 0 ) return false ;
return ! current . Unit . Equals ( this . DefaultDataType . Unit ) ;
}
public int Order
{
	get
	{
	return order ;
	}
	set
	{
		order = value ;
	}
}
public ParameterSet Parent
{
	get
	{
	return parent ;
	}
	set
	{
		parent = value ;
	}
}
public CodeParameter VSParameter
{
	get
	{
	return vsParameter ;
	}
	set
	{
		vsParameter = value ;
	}
}
public virtual string ID
{
	get
	{
		return DisplayCLRParamMode + " " + CLRDataTypeName + " " + VSParameter . Name ;
	}
}
public string CLRParamMode
{
	get
	{
	return clrParamMode ;
	}
}

public string DisplayCLRParamMode
{
	get
	{
	return displayClrParamMode ;
	}
	set
	{
		displayClrParamMode = value ;
	}
}

/// <summary>
/// Maps "out" to OUT, "ref" to INOUT and anything else to IN, and records that as the default mode.
/// It needs clrParamMode to be set first.
/// </summary>
public void ResolveDb2ParamMode ( )
{
	if ( CLRParamMode . Equals ( OutModeKeyword ) )
	{
		db2ParamMode = "OUT" ;
	}
	else if ( CLRParamMode . Equals ( RefKeyword ) )
	{
		db2ParamMode = "INOUT" ;
	}
	else
	{
		db2ParamMode = "IN" ;
	}
	db2DefaultParamMode = db2ParamMode ;
}
public string DB2DefaultParamMode
{
	get
	{
	return db2DefaultParamMode ;
	}
}

public string DB2ParamMode
{
	get
	{
	return db2ParamMode ;
	}
	set
	{
		db2ParamMode = value ;
	}
}

public SortedList AllPossibleDB2DataTypes
{
	get
	{
	return possibleDataTypes ;
	}
}
/// <summary>
/// Only replaces an existing candidate with the same type name; it never adds a new one and does
/// nothing when there are no candidates.
/// </summary>
public void AddDataType ( Db2DataType newType )
{
string typeName ;

	typeName = newType . Type ;
	if ( possibleDataTypes == null )
	{
		return ;
	}
	if ( possibleDataTypes . Count == 0 )
	{
		return ;
	}
	if ( ! possibleDataTypes . Contains ( typeName ) )
	{
		return ;
	}
	possibleDataTypes [ typeName ] = newType ;
	return ;
}
public Db2DataType SetDataTypeByName ( string typeName )
{
	dataType = Db2DataType . FromTypeName ( typeName ) ;
	return dataType ;
}
public Db2DataType SetDataType ( Db2DataType newType )
{
	dataType = newType ;
	return dataType ;
}
public Db2DataType GetDataType ( )
{
	return dataType ;
}
/// <summary>
/// Prefers the full type name and falls back to the short form when the full name is null or blank.
/// </summary>
public string CLRDataTypeName
{
	get
	{
	string typeName ;
	typeName = this . VSParameter . Type . AsFullName ;
	if ( typeName != null ) if ( typeName . Trim ( ) . Length != 0 ) return typeName ;
	return this . VSParameter . Type . AsString ;
	}
}
/// <summary>
/// Name and mode are overwritten only when their elements exist; the data type is always replaced
/// by what ReadXml returns for the specifics node.
/// </summary>
public virtual void LoadFromXml ( XmlNode node )
{
XmlNode specifics ;

	if ( node . SelectSingleNode ( ParamElems . DB2_PARAM_NAME . ToString ( ) ) != null )
	{
		// The stored name goes through FormatModelIdentifier and then the setter's
		// FormatUserIdentifier, reversing the ParseUserIdentifier applied in WriteXml.
		DB2ParamName = SQLIdentifierFormatter . FormatModelIdentifier ( utilities . DbUtilities . GetNodeText ( node , ParamElems . DB2_PARAM_NAME . ToString ( ) ) ) ;
	}
	if ( node . SelectSingleNode ( ParamElems . DB2_PARAM_NODE . ToString ( ) ) != null )
	{
		DB2ParamMode = utilities . DbUtilities . GetNodeText ( node , ParamElems . DB2_PARAM_NODE . ToString ( ) ) ;
	}
	specifics = node . SelectSingleNode ( "DB2_DATA_TYPE_SPECIFICS" ) ;
	dataType = dataType . ReadXml ( specifics ) ;
}
/// <summary>
/// Child elements are written in a fixed order. ORDER is the value ParameterSet.LoadParameters
/// matches on, and the mode is stored under DB2_PARAM_NODE.
/// </summary>
public virtual void WriteXml ( XmlTextWriter writer )
{

Db2DataType current ;
current = GetDataType ( ) ;
writer . WriteStartElement ( ParamElems . CLR_PARAM . ToString ( ) ) ;
writer . WriteElementString ( ParamElems . CLR_NAME . ToString ( ) , this . VSParameter . Name ) ;
writer . WriteElementString ( ParamElems . CLR_MODE . ToString ( ) , CLRParamMode ) ;
writer . WriteElementString ( ParamElems . ORDER . ToString ( ) , this . Order . ToString ( ) ) ;
writer . WriteElementString ( ParamElems . CLR_TYPE . ToString ( ) , CLRDataTypeName ) ;
writer . WriteElementString ( ParamElems . DB2_PARAM_NAME . ToString ( ) , SQLIdentifierFormatter . ParseUserIdentifier ( DB2ParamName ) ) ;
writer . WriteElementString ( ParamElems . DB2_PARAM_NODE . ToString ( ) , DB2ParamMode ) ;
writer . WriteElementString ( ParamElems . DB2_PARAM_TYPE_DECL . ToString ( ) , GetDataType ( ) . ToSqlDefinition ( true , false ) ) ;
current . WriteXml ( writer ) ;
writer . WriteEndElement ( ) ;
return ;
}
}
/// <summary>
/// Same mode detection and DB2 mapping, with ByRef and ByVal as the Visual Basic modifiers.
/// </summary>
public class VisualBasicParameter : RoutineParameter
{
public VisualBasicParameter ( ParameterSet parent , CodeParameter codeParameter , int order ) : base ( parent , codeParameter , order ) { }
public override string ID
{
	get
	{
		// Gives Visual Basic style, for example "ByVal count AS Integer", using the short type
		// name rather than the full one.
		return DisplayCLRParamMode + " " + VSParameter . Name + " AS " + VSParameter . Type . AsString ;
	}
}
public override string REFModifier
{
	get
	{
		return ByRefKeyword ;
	}
}
public override string OUTModifier
{
	get
	{
		return OutModeKeyword ;
	}
}
public override string INModifier
{
	get
	{
		return ByValKeyword ;
	}
}
public override string DisplayINParamMode
{
	get
	{
		return ByValKeyword ;
	}
}
public override string DisplayREFParamMode
{
	get
	{
		return ByRefKeyword ;
	}
}
public override string DisplayOUTParamMode
{
	get
	{
		return OutModeKeyword ;
	}
}
}
}
