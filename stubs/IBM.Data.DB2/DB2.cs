// Stand-in for the database provider assembly IBM.Data.DB2: only the types and members that the
// library calls. No database is reached; commands, parameters, connections and adapters are
// plain objects that are copied, cloned and disposed.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace IBM.Data.DB2
{
	public enum DB2Type
	{
		Invalid = 0,
		SmallInt = 1,
		Integer = 2,
		BigInt = 3,
		Real = 4,
		Double = 5,
		Float = 6,
		Decimal = 7,
		Numeric = 8,
		Date = 9,
		Time = 10,
		Timestamp = 11,
		Char = 12,
		VarChar = 13,
		LongVarChar = 14,
		Binary = 15,
		VarBinary = 16,
		LongVarBinary = 17,
		Graphic = 18,
		VarGraphic = 19,
		LongVarGraphic = 20,
		Clob = 21,
		Blob = 22,
		DbClob = 23,
		RowId = 25
	}

	public class DB2Parameter
	{
		public DB2Parameter()
		{
		}

		public DB2Parameter(string parameterName, DB2Type dbType, int size, ParameterDirection direction, bool isNullable,
			byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
		{
			ParameterName = parameterName;
			DB2Type = dbType;
			Size = size;
			Direction = direction;
			IsNullable = isNullable;
			Precision = precision;
			Scale = scale;
			SourceColumn = sourceColumn;
			SourceVersion = sourceVersion;
			Value = value;
		}

		public string ParameterName { get; set; }
		public DB2Type DB2Type { get; set; }
		public int Size { get; set; }
		public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public bool IsNullable { get; set; }
		public byte Precision { get; set; }
		public byte Scale { get; set; }
		public string SourceColumn { get; set; }
		public DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
		public object Value { get; set; }
	}

	public class DB2ParameterCollection : CollectionBase
	{
		public DB2Parameter this[int index]
		{
			get { return (DB2Parameter)List[index]; }
		}

		public DB2Parameter Add(DB2Parameter parameter)
		{
			List.Add(parameter);
			return parameter;
		}
	}

	public class DB2Connection : Component, ICloneable
	{
		public DB2Connection()
		{
		}

		public DB2Connection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string ConnectionString { get; set; }

		object ICloneable.Clone()
		{
			return new DB2Connection(ConnectionString);
		}
	}

	public class DB2Command : Component
	{
		private readonly DB2ParameterCollection parameters = new DB2ParameterCollection();

		public DB2Command()
		{
		}

		public DB2Command(string commandText, DB2Connection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public string CommandText { get; set; }
		public int CommandTimeout { get; set; } = 30;
		public CommandType CommandType { get; set; } = CommandType.Text;
		public DB2Connection Connection { get; set; }
		public DB2ParameterCollection Parameters
		{
			get { return parameters; }
		}
		public UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;
	}

	public class DB2DataAdapter : Component
	{
		public DB2Command SelectCommand { get; set; }
		public DB2Command InsertCommand { get; set; }
		public DB2Command UpdateCommand { get; set; }
		public DB2Command DeleteCommand { get; set; }
	}
}
