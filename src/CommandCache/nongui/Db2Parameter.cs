using System;
using System.Collections;
using System.Xml;
using System.Data;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.CommandCache.nongui.utilities;

namespace IBM.Data.Tools.CommandCache.nongui
{
	/// <summary>
	/// Db2Parameter provides methods for parameter setting
	/// </summary>

	public class Db2Parameter : DataTypeWrapper
	{
		//##############################################################################
		// CLASS CONSTANTS
		//##############################################################################

		/// <summary>
		/// Name of Parameter
		/// </summary>
		private const string DEFAULT_PARAM_NAME = "VAR";
		/// <summary>
		/// Mode of Parameter (IN)
		/// </summary>
		public const string InMode = "IN";
		/// <summary>
		/// Mode of Parameter (OUT)
		/// </summary>
		public const string OutMode = "OUT";
		/// <summary>
		/// Mode of Parameter (INOUT)
		/// </summary>
		public const string InOutMode = "INOUT";

		//##############################################################################
		// STATIC CLASS PROPERTIES
		//##############################################################################

		/// <summary>
		/// Counter for generated parameter names
		/// </summary>
		private static int pID = 1;
		/// <summary>
		/// Default parameter mode
		/// </summary>
		private static string s_default = CNLS.loadString("PARAM_TYPE_IN");
		/// <summary>
		/// Value for IN mode
		/// </summary>
		public static string InDirection = ParameterDirection.Input.ToString();
		/// <summary>
		/// Value for OUT mode
		/// </summary>
		public static string OutDirection = ParameterDirection.Output.ToString();
		/// <summary>
		/// Value for INOUT mode
		/// </summary>
		public static string InOutDirection = ParameterDirection.InputOutput.ToString();
		/// <summary>
		/// Value for RETURN mode
		/// </summary>
		public static string ReturnDirection = ParameterDirection.ReturnValue.ToString();
		/// <summary>
		/// Default type name of a parameter
		/// </summary>
		private static string PARAM_COLUMN_TYPE_NAME = "VARCHAR";
		/// <summary>
		/// for bit data flag
		/// </summary>
		public static bool DefaultForBitData = false;

		//##############################################################################
		// CLASS PROPERTIES
		//##############################################################################

		/// <summary>
		/// Name
		/// </summary>
		private string name;

		/// <summary>
		/// Comment
		/// </summary>
		private string sComment;

		/// <summary>
		/// Mode
		/// </summary>
		private string sMode;

		/// <summary>
		/// Mode in XML format
		/// </summary>
		private string parmXMLMode;

		/// <summary>
		/// Order of parameters declared in routine definition 
		/// </summary>
		/// <remarks>
		/// Type is int
		/// Availables values: since 1 
		/// </remarks>
		private int paramOrder;

		/// <summary>
		/// Value
		/// </summary>
		private string sValue;

		/// <summary>
		/// whether the parameter accepts null values
		/// </summary>
		public bool AllowsNull = true;

		/// <summary>
		/// Sorted list to hold The set of SQL References
		/// </summary>
		private SortedList sqlRefSet;

		//##############################################################################
		// Constructor
		//##############################################################################

		/// <summary>
		/// Initial constructor function
		/// </summary>
		public Db2Parameter()
		{
			init(null);
		}

		/// <summary>
		/// Initial constructor function
		/// </summary>
		/// <param name="parameterName"> parameter name</param>
		public Db2Parameter(string parameterName)
		{
			init(parameterName);
		}

		/// <summary>
		/// Initial constructor function
		/// </summary>
		/// <param name="parameterName"> parameter name</param>
		/// <param name="sqlName"> SQL reference column name</param>
		public Db2Parameter(string parameterName, string sqlName)
		{
			init(parameterName);
			// Keyed by the SQL name, so adding a name that is already present throws.
			if (sqlName != null) sqlRefSet.Add(sqlName, this);
		}

		//##############################################################################
		// Methods
		//##############################################################################

		/// <summary>
		/// Normalize param mode to mode in V2
		/// </summary>
		/// <param name="mode"> model format string</param>
		/// <returns>format string</returns>
		public static string NormalizeDirection(string mode)
		{
			// Accepts the ParameterDirection names as well as both sets of localized display
			// strings, and maps each to the SQL keyword. Unknown text is returned unchanged, and a
			// null mode throws.
			if (mode.Equals(OutDirection)
			 || mode.Equals(CNLS.loadString("NMP_PARAM_TYPE_OUT"))
			 || mode.Equals(CNLS.loadString("PARAM_TYPE_OUT"))
				)
			{
				return OutMode;
			}
			else if (mode.Equals(CNLS.loadString("NMP_PARAM_TYPE_IN_OUT"))
				  || mode.Equals(CNLS.loadString("PARAM_TYPE_IN_OUT"))
				  || mode.Equals(InOutDirection)
				)
			{
				return InOutMode;
			}
			else if (mode.Equals(CNLS.loadString("NMP_PARAM_TYPE_IN"))
				  || mode.Equals(CNLS.loadString("PARAM_TYPE_IN"))
				  || mode.Equals(InDirection)
				)
			{
				return InMode;
			}
			return mode;
		}

		/// <summary>
		/// Initial properties
		/// </summary>
		/// <param name="parameterName"> parameter name</param>
		private void init(string parameterName)
		{
			// Both given and generated names pass through the same identifier formatting, so a
			// stored name is always formatted.
			if (parameterName != null) name = SQLIdentifierFormatter.FormatUserIdentifier(parameterName);
			else name = SQLIdentifierFormatter.FormatUserIdentifier(GenerateParamName());

			sComment = null;
			// Goes through the paramMode setter so that ParamXMLMode is set together with the
			// display mode.
			paramMode = DefaultParameterMode;
			Type = PARAM_COLUMN_TYPE_NAME;
			ForBitData = DefaultForBitData;
			paramOrder = 0;
			paramValue = null;
			sqlRefSet = new SortedList();
			AllowsNull = true;
		}

		/// <summary>
		/// Obtain SQLRef set
		/// </summary>
		public SortedList Origin
		{
			get
			{
				return sqlRefSet;
			}
		}

		/// <summary>
		/// Obtain SQLRef names
		/// </summary>
		/// <returns> List of SQLRef names</returns>
		public string[] GetSqlNames()
		{
			// An empty list gives null rather than an empty array, so callers must check for null.
			if (sqlRefSet == null) return null;
			if (sqlRefSet.Count == 0) return null;

			string []retSQLRefNames = new string[sqlRefSet.Count];
			int index = 0;
			// SortedList keys come out in sorted order, not in the order they were added.
			foreach (string SQLRefName in sqlRefSet.Keys)
			{
				retSQLRefNames[index++] = SQLRefName;
			}

			return retSQLRefNames;
		}

		/// <summary>
		/// Remove one SQLRef out from the list
		/// </summary>
		/// <param name="sqlName"> SQLRef Name which need to be removed</param>
		/// <returns> SQLRef Name if remove succeeded null if the list does`t contains this field</returns>
		public string RemoveSqlName(string sqlName)
		{
			if (!sqlRefSet.Contains(sqlName))
				return null;
			sqlRefSet.Remove(sqlName);
			return sqlName;
		}

		/// <summary>
		/// Replace one SQLRef in the SQLRef list
		/// </summary>
		/// <param name="oldName"> previous SQLRef name</param>
		/// <param name="newName"> new SQLRef name</param>
		public void RenameSqlName(string oldName, string newName)
		{
			// A rename only happens when the old name is present; otherwise the list is left as it
			// was.
			if (this.RemoveSqlName(oldName) == null)
				return;
			// A newName already in the list stays there once.
			sqlRefSet[newName] = this;
		}

		/// <summary>
		/// paramOrderPosition
		/// </summary>
		/// <value>n/a</value>
		public int paramOrderPosition
		{
			get
			{
				return paramOrder;
			}
			set
			{
				paramOrder = value;
			}
		}

		/// <summary>
		/// Get default parameter mode
		/// </summary>
		/// <value>n/a</value>

		protected virtual string DefaultParameterMode
		{
			get
			{
				return s_default;
			}
		}

		/// <summary>
		/// paramValue
		/// </summary>
		/// <value>n/a</value>
		public virtual string paramValue
		{
			get
			{
				return sValue;
			}
			set
			{
				sValue = value;
			}
		}

		/// <summary>
		/// paramMode
		/// </summary>
		/// <value>string value</value>
		public virtual string paramMode
		{
			get
			{
				return sMode;
			}
			set
			{
				// Null or blank input falls back to the IN display string, so sMode is never left
				// null or blank by this setter.
				if (value == null)
					value = CNLS.loadString("NMP_PARAM_TYPE_IN");
				else
				{
					if (value.Trim() == "")
						value = CNLS.loadString("NMP_PARAM_TYPE_IN");
				}

				sMode = value;
				// The display string is mapped to a ParameterDirection name for XML. Text matching
				// none of these leaves ParamXMLMode unchanged from its earlier value.
				if (sMode.Equals(CNLS.loadString("PARAM_TYPE_IN"))
				 || sMode.Equals(CNLS.loadString("NMP_PARAM_TYPE_IN")))
					ParamXMLMode = InDirection;
				else if (sMode.Equals(CNLS.loadString("PARAM_TYPE_OUT"))
					  || sMode.Equals(CNLS.loadString("NMP_PARAM_TYPE_OUT")))
					ParamXMLMode = OutDirection;
				else if (sMode.Equals(CNLS.loadString("PARAM_TYPE_IN_OUT"))
					  || sMode.Equals(CNLS.loadString("NMP_PARAM_TYPE_IN_OUT")))
					ParamXMLMode = InOutDirection;
				else if (sMode.Equals(CNLS.loadString("NMP_PARAM_TYPE_RETURN_VALUE")))
					ParamXMLMode = ReturnDirection;
				return;
			}
		}

		/// <summary>
		/// Parameter mode in XML format
		/// </summary>
		/// <value> get/set property</value>

		public string ParamXMLMode
		{
			get
			{
				return parmXMLMode;
			}
			set
			{
				parmXMLMode = value;
			}
		}

		/// <summary>
		/// paramComment
		/// </summary>
		/// <value>string value</value>
		public string paramComment
		{
			get
			{
				return sComment;
			}
			set
			{
				sComment = value;
			}
		}

		/// <summary>
		/// paramName
		/// </summary>
		/// <value>string value</value>
		public string paramName
		{
			get
			{
				return name;
			}
			set
			{
				if (value == null || value.Trim() == "")
					value = GenerateParamName();
				name = SQLIdentifierFormatter.FormatUserIdentifier(value);
			}
		}

		/// <summary>
		/// Get default parameter name
		/// </summary>
		/// <value>n/a</value>

		protected virtual string DefaultParameterName
		{
			get
			{
				return DEFAULT_PARAM_NAME;
			}
		}

		/// <summary>
		/// Obtain the identifier for generating default parameter name
		/// </summary>
		/// <returns>string value</returns>
		public virtual string GenerateParamName()
		{
			// pID is static and shared by every instance, so generated names keep counting across
			// parameters: the first two calls give "VAR1" and "VAR2". The counter is not
			// synchronised.
			string s_temp = DefaultParameterName + pID.ToString();
			pID++;
			return s_temp;
		}

		/// <summary>
		/// Obtain information in XML format
		/// </summary>
		/// <returns> XML format information</returns>
		public string ToXmlString()
		{
			System.Text.StringBuilder stringbuilder = new System.Text.StringBuilder();
			System.IO.StringWriter stringwriter = new System.IO.StringWriter(stringbuilder);
			XmlTextWriter xmltextwriter = new XmlTextWriter(stringwriter);
			this.WriteXml(xmltextwriter);
			// The text is read before Close; WriteXml writes one complete element, so all of it
			// has already been passed on to the StringBuilder.
			string returnString = stringbuilder.ToString();
			xmltextwriter.Close();
			return returnString;
		}

		/// <summary>
		/// Constructor with XmlNode parameter
		/// </summary>
		/// <param name="node"> XmlNode parameter which contains parameter`s information</param>

		public Db2Parameter(XmlNode node)
		{
			string s_remark;
			if (node != null)
			{
				paramName = SQLIdentifierFormatter.FormatModelIdentifier(DbUtilities.GetNodeText(node, "PARMNAME"));
				// Column-shaped nodes carry COLNAME instead of PARMNAME; the fallback lets the
				// same constructor read both.
				if (DbUtilities.GetNodeText(node, "PARMNAME") == null)
					paramName = SQLIdentifierFormatter.FormatModelIdentifier(DbUtilities.GetNodeText(node, "COLNAME"));
				// Set Parameter Type
				Type = DbUtilities.GetNodeText(node, "TYPENAME");
				string s_length = DbUtilities.GetNodeText(node, "LENGTH");
				string s_scale = DbUtilities.GetNodeText(node, "SCALE");
				string s_unit = DbUtilities.GetNodeText(node, "UNIT");
				string s_precision = DbUtilities.GetNodeText(node, "PRECISION");
				string s_charSubType = DbUtilities.GetNodeText(node, "CHARACTER_SUBTYPE");
				string s_CCSID = DbUtilities.GetNodeText(node, "CCSID");
				string s_mode = DbUtilities.GetNodeText(node, "PARM_MODE");
				string s_order = DbUtilities.GetNodeText(node, "PARM_ORDER");
				string s_schema = null;
				// Parameter rows carry PARM_ORDER; column-shaped rows fall back to COLNO for the
				// position.
				if (s_order == null)
					s_order = DbUtilities.GetNodeText(node, "COLNO");

				//Set Comment and FOR BIT Flag
				s_remark = DbUtilities.GetNodeText(node, "REMARK");
				s_schema = DbUtilities.GetNodeText(node, "ENCODING_SCHEMA");
				paramValue = DbUtilities.GetNodeText(node, "PARAM_VALUE");
				try
				{
					if (node.SelectSingleNode("FOR_BIT_DATA") != null)
					{
						// A FOR_BIT_DATA text that bool.Parse rejects throws, and the catch below
						// turns it into false instead of failing the whole load.
						ForBitData = bool.Parse(DbUtilities.GetNodeBooleanText(node, "FOR_BIT_DATA"));
					}
					else
					{
						// With no FOR_BIT_DATA element, the flag is worked out from the node's
						// code page information instead.
						ForBitData = Db2DataType.HasSysIbmCodePage(node);
					}
				}
				catch (Exception)
				{
					ForBitData = false;
				}

				// Re-set Parameter Length related info.
				if (s_length != null)
					paramLength = XmlConvert.ToInt32(s_length.Trim());
				if (s_unit != null)
					paramUnit = s_unit.Trim();
				if (s_precision != null)
				{
					paramPrecision = XmlConvert.ToInt32(s_precision.Trim());
				}
				else
				{
					// With no PRECISION element, DECIMAL and FLOAT take their precision from the
					// length read above, so LENGTH must be applied before this point.
					if (Type.Equals(Db2DataType.DecimalName)
					 || Type.Equals(Db2DataType.FloatName))
						paramPrecision = paramLength;
				}
				if (s_scale != null)
					base.paramScale = XmlConvert.ToInt32(s_scale.Trim());

				// Set Nullable flag
				string s_nulls = DbUtilities.GetNodeText(node, "NULLS");
				// A missing NULLS element means nullable; any value other than "Y" (including "y"
				// or "N") makes the parameter non-nullable.
				AllowsNull = s_nulls == null || s_nulls.Equals("Y");

				// Set Character Sub Type
				if (s_charSubType != null)
					CharSubType = s_charSubType.Trim();

				// Set CCSID length
				if (s_CCSID != null)
					CCSIDLength = XmlConvert.ToInt32(s_CCSID.Trim());

				// Set Encoding schema
				if (s_schema != null)
					EncodingSchema = s_schema.Trim();

				// Set Parameter Mode
				if (s_mode != null)
				{
					s_mode = s_mode.Trim();
					// Both the short SQL keyword ("IN") and the ParameterDirection name ("Input")
					// are accepted, so XML written by WriteXmlBody, which emits the direction
					// name, reads back to the same mode.
					if (s_mode.Equals(InMode) || s_mode.Equals(InDirection))
						this.paramMode = CNLS.loadString("PARAM_TYPE_IN");
					else if (s_mode.Equals(OutMode) || s_mode.Equals(OutDirection))
						this.paramMode = CNLS.loadString("PARAM_TYPE_OUT");
					else if (s_mode.Equals(ReturnDirection))
						this.paramMode = CNLS.loadString("NMP_PARAM_TYPE_RETURN_VALUE");
					else
						this.paramMode = CNLS.loadString("PARAM_TYPE_IN_OUT");
				}

				//Set Parameter Order
				if (s_order != null)
					this.paramOrderPosition = XmlConvert.ToInt32(s_order.Trim());

				//Set Comment
				if (s_remark != null)
					paramComment = s_remark.Trim();
			}
			// Set after the node is read, and also when node is null; this constructor does not
			// call init, so no other default is applied.
			sqlRefSet = new SortedList();
		}

		/// <summary>
		/// Obtain information in XML format via a XmlTextWriter
		/// </summary>
		/// <param name="writer"> XmlTextWriter object</param>
		public virtual void WriteXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("COLUMN");
			this.WriteXmlBody(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the parameter definition and its SQL references via a XmlTextWriter
		/// </summary>
		/// <param name="writer"> XmlTextWriter object</param>
		public virtual void WriteXmlBody(XmlTextWriter writer)
		{
			System.Collections.IEnumerator em;
			string sqlName;
			// Begin to write parameter definition segment
			writer.WriteElementString("PARMNAME", SQLIdentifierFormatter.ParseUserIdentifier(paramName));
			writer.WriteElementString("TYPENAME", Type);
			writer.WriteElementString("NULLS", AllowsNull ? "Y" : "N");
			writer.WriteElementString("LENGTH", XmlConvert.ToString(paramLength));
			writer.WriteElementString("SCALE", XmlConvert.ToString(base.paramScale));
			writer.WriteElementString("UNIT", paramUnit);
			writer.WriteElementString("PRECISION", XmlConvert.ToString(paramPrecision));
			writer.WriteElementString("CHARACTER_SUBTYPE", CharSubType);
			writer.WriteElementString("FOR_BIT_DATA", ForBitData.ToString());
			writer.WriteElementString("CCSID", XmlConvert.ToString(CCSIDLength));
			writer.WriteElementString("PARM_MODE", ParamXMLMode);
			writer.WriteElementString("PARM_ORDER", XmlConvert.ToString(this.paramOrderPosition));
			writer.WriteElementString("REMARK", paramComment);
			// end writing the parameter difinition segment
			if (this.paramValue != null)
				writer.WriteElementString("PARAM_VALUE", paramValue);

			// Write sql references information
			writer.WriteElementString("ENCODING_SCHEMA", EncodingSchema);
			// One SQL_NAME element is written per reference, in sorted key order, inside a single
			// SQL_REFERENCES element.
			writer.WriteStartElement("SQL_REFERENCES");
			if (this.Origin != null)
			{
				em = this.Origin.Keys.GetEnumerator();
				while (em.MoveNext())
				{
					sqlName = (string)em.Current;
					writer.WriteElementString("SQL_NAME", sqlName);
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Obtain information string about db2 type
		/// </summary>
		/// <returns>
		/// string value
		/// </returns>
		public override string ToSqlDeclaration()
		{
			// Uses the tab layout and includes the mode, without normalizing it.
			return FormatNamedDeclaration(true);
		}

		/// <summary>
		/// Generate information string from given point of data
		/// </summary>
		/// <param name="includeMode"> display param mode</param>
		/// <param name="useTabs"> tabs instead of single whitespace</param>
		/// <returns>
		/// string value
		/// </returns>
		public string FormatDeclaration(bool includeMode, bool useTabs)
		{
			return BuildDeclaration(includeMode, useTabs, false);
		}

		/// <summary>
		/// Generate information string from given point of data
		/// </summary>
		/// <param name="includeMode"> display param mode</param>
		/// <param name="useTabs"> tabs instead of single whitespace</param>
		/// <param name="normalizeMode"> normalize parameter mode</param>
		/// <returns>
		/// string value
		/// </returns>

		public string BuildDeclaration(bool includeMode, bool useTabs, bool normalizeMode)
		{
			string ret_str = null;
			if (includeMode)
			{
				ret_str = paramMode;
				// When normalizeMode is set, the localized display mode is replaced by the SQL
				// keyword (IN, OUT, INOUT).
				if (normalizeMode)
					ret_str = NormalizeDirection(paramMode);
				if (useTabs)
					ret_str += "\t";
				else
					ret_str += " ";
			}
			ret_str += paramName;
			// With useTabs, the name is followed by two tabs; otherwise by one space. Example:
			// "IN\tVAR1\t\tVARCHAR(...)".
			if (useTabs)
				ret_str += "\t\t";
			else
				ret_str += " ";
			ret_str += Core.ToSqlDefinition(false, false);
			return ret_str;
		}

		/// <summary>
		/// Generate information string from given point of data
		/// </summary>
		/// <param name="includeMode"> display param mode</param>
		/// <returns>
		/// string value
		/// </returns>

		public string FormatNamedDeclaration(bool includeMode)
		{
			return FormatDeclaration(includeMode, true);
		}

		/// <summary>
		/// Obtain information string about db2 type
		/// </summary>
		/// <returns>string value</returns>

		public string GetDeclaration()
		{
			return FormatNamedDeclaration(true);
		}

		/// <summary>
		/// Obtain information string about db2 type in CLP format
		/// </summary>
		/// <param name="forDisplay">first formatting option of the type definition</param>
		/// <param name="withDefault">second formatting option of the type definition</param>
		/// <returns>format string value</returns>
		public string FormatOptions(bool forDisplay, bool withDefault)
		{
			return Core.ToSqlDefinition(forDisplay, withDefault);
		}

		/// <summary>
		/// return a object in db2 type
		/// </summary>
		/// <value>db2 type object</value>
		public object Db2ValueObject
		{
			get
			{
				// Parses the stored string through the type core, so the result's type follows the
				// parameter's data type.
				return Core.ParseValue(paramValue);
			}
		}
	}
}
