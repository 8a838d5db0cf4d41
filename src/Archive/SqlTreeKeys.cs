/*
 * Defines string keys for the parts of an SQL expression tree, from statement kinds and clauses to
 * operators, operands and literals. Each value is its member name in upper case with underscores
 * between words. WebService is the exception, having no underscore, and ValuesClauseName repeats
 * ValuesClause.
 */
namespace IBM.Data.Tools.Archive {
	public class SqlTreeKeys {
		public const string Type = "TYPE";
		public const string Sql = "SQL";
		public const string Schema = "SCHEMA";
		public const string CorrelationName = "CORRELATION_NAME";
		public const string SelectClause = "SELECT_CLAUSE";
		public const string FromClause = "FROM_CLAUSE";
		public const string Select = "SELECT";
		public const string Item = "ITEM";
		/// <summary>
		/// FromItem ("FROM_ITEM") and Item ("ITEM") are distinct keys, and Item also equals
		/// ItemKeys.Item.
		/// </summary>
		public const string FromItem = "FROM_ITEM";
		public const string Function = "FUNCTION";
		public const string WebService = "WEBSERVICE";
		public const string Call = "CALL";
		public const string Table = "TABLE";
		public const string Params = "PARAMS";
		public const string Literal = "LITERAL";
		public const string ValueType = "VALUE_TYPE";
		public const string SpecialRegister = "SPECIAL_REGISTER";
		public const string ComplexExpression = "COMPLEX_EXPRESSION";
	  public const string Case				= "CASE";
	  public const string SearchedWhenClause = "SEARCHED_WHEN_CLAUSE";
	  public const string Else				= "ELSE";
	  public const string LeftSideOperand	= "LEFT_SIDE_OPERAND";
	  public const string RightSideOperand	= "RIGHT_SIDE_OPERAND";
	  public const string Parameter			= "PARAMETER";
	  public const string Insert				= "INSERT";
	  public const string Update				= "UPDATE";
	  public const string Delete				= "DELETE";
	  public const string ColumnList			= "COLUMN_LIST";
		public const string ValuesList = "VALUES_LIST"; 
	  public const string Name				= "NAME";
	  public const string Operator			= "OPERATOR";
	  /// <summary>
	  /// The arithmetic operator keys are spelled-out words such as "PLUS" and "DIV", not symbols,
	  /// so a token like "+" never equals one of them.
	  /// </summary>
	  public const string Multiplication		= "MULTIPLICATION";
	  public const string Plus				= "PLUS";
	  public const string Minus				= "MINUS";
	  public const string Div					= "DIV";
	  /// <summary>
	  /// The comparison operators follow the same spelled-out style: GreaterOrEqual is
	  /// "GREATER_OR_EQUAL", not "&gt;=".
	  /// </summary>
	  public const string GreaterThan		= "GREATER_THAN";
	  public const string LessThan			= "LESS_THAN";
	  public const string GreaterOrEqual	= "GREATER_OR_EQUAL";
	  public const string LessOrEqual		= "LESS_OR_EQUAL";
	  public const string Equal				= "EQUAL";
	  public const string NotEqual			= "NOT_EQUAL";
	  public const string WhereClause		= "WHERE_CLAUSE";
	  public const string Condition			= "CONDITION";
	  public const string When				= "WHEN";
	  public const string Length				= "LENGTH";
	  public const string Scale				= "SCALE";
	  public const string Row					= "ROW";
	  public const string ValuesClause		= "VALUES_CLAUSE";
	  public const string Column				= "COLUMN";
	  public const string SetClause			= "SET_CLAUSE";
	  public const string Assignment			= "ASSIGNMENT";
	  public const string Like				= "LIKE";
	  public const string Arg					= "ARG";
		public const string Empty = "EMPTY"; 
	  /// <summary>
	  /// ValuesClauseName holds "VALUES_CLAUSE", the same string as ValuesClause, so the two
	  /// members are interchangeable.
	  /// </summary>
	  public const string ValuesClauseName 		= "VALUES_CLAUSE";
	}
}
