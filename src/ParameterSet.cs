/*
 * Builds one RoutineParameter per parameter of the wrapped method, keyed by its zero-based
 * position, and joins their IDs into a signature string. Saved settings are applied from XML by
 * matching each element's ORDER value to those keys.
 */
using System ;
using System . Collections ;
using System . Xml ;

using IBM . Data . DB2 ;
using EnvDTE ;

namespace IBM.Data.Tools.CommandCache.nongui
{
public class ParameterSet
{
public ParameterSet ( MethodWrapper method )
{
	Parent = method ;
	// Parent must be set first, because building the table reads the method and its language
	// through it.
	ParameterList = BuildParameterTable ( ) ;
}
public SortedList ParameterList
{
	get
	{
	return parameterList ;
	}
	set
	{
		parameterList = value ;
	}
}
SortedList parameterList ;
public string ID
{
	get
	{
	return id ;
	}
	set
	{
		id = value ;
	}
}
/// <summary>
/// Positions run 0, 1, 2 in declaration order, so the SortedList keeps source order.
/// </summary>
public SortedList BuildParameterTable ( )
{
SortedList table ;
int order ;
string language ;
RoutineParameter parameter ;

	table = new SortedList ( ) ;
	order = 0 ;
	ID = "" ;
	foreach ( CodeParameter codeParameter in Parent . VSMethod . Parameters )
	{
		language = Parent . Parent . Parent . Language ;
		parameter = RoutineParameter . Create ( language , this , codeParameter , order ++ ) ;
		table . Add ( parameter . Order , parameter ) ;
		ID = ID + parameter . ID + ", " ;
	}
	if ( ID . Trim ( ) . Length == 0 )
	{
		return table ;
	}
	// Cuts the trailing ", " left by the loop; with no parameters ID stays empty and the early
	// return skips the cut.
	ID = ID . Substring ( 0 , ID . Length - 2 ) ;
	return table ;
}
/// <summary>
/// Rebuilds ID in key order, placing ", " only between entries.
/// </summary>
public string JoinParameterIds ( )
{
int index ;

	if ( ParameterList == null )
	{
		ID = "" ;
		return ID ;
	}
	ID = "" ;
	for ( index = 0 ; index < ParameterList . Count ; index ++ )
	{
		RoutineParameter parameter ;

		parameter = (RoutineParameter) ParameterList . GetByIndex ( index ) ;
		ID = ID + ( index == 0 ? "" : ", " ) + parameter . ID ;
	}
	return ID ;
}
string id ;
public MethodWrapper Parent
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
MethodWrapper parent ;
public void LoadParameters ( XmlNode node )
{
XmlNodeList paramNodes ;
int order ;
RoutineParameter parameter ;

	if ( ParameterList . Count == 0 )
	{
		return ;
	}
	paramNodes = node . SelectNodes ( RoutineParameter . ParamElems . CLR_PARAM . ToString ( ) ) ;
	foreach ( XmlNode paramNode in paramNodes )
	{
		// Elements whose ORDER matches no current parameter are skipped.
		order = int.Parse ( utilities . DbUtilities . GetNodeTextOrZero ( paramNode , "ORDER" ) ) ;
		if ( ! ParameterList . Contains ( order ) )
		{
			continue ;
		}
		parameter = (RoutineParameter) ParameterList [ order ] ;
		parameter . LoadFromXml ( paramNode ) ;
	}
	return ;
}
}
}
