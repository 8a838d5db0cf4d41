/*
 * A mutable record linking a DB2DataAdapter to the select, delete, insert and update commands read
 * from it. The constructor takes a snapshot, and later values arrive only through the setters.
 */
using IBM.Data.DB2;


namespace IBM.Data.Tools.CommandCache.nongui
{
	public class AdapterCommandSet
	{
		/// <summary>
		/// Null commands on the adapter are stored as null; the registry checks for them before
		/// disposing.
		/// </summary>
		public AdapterCommandSet(DB2DataAdapter adapter)
		{
			dataAdapter = adapter;
			selectCommand = adapter.SelectCommand;
			deleteCommand = adapter.DeleteCommand;
			insertCommand = adapter.InsertCommand;
			updateCommand = adapter.UpdateCommand;
		}

		public DB2DataAdapter DB2DataAdapterInstance
		{
			get
			{
				return dataAdapter;
			}
			set
			{
				dataAdapter = value;
			}
		}
		public DB2Command SelectCommand
		{
			get
			{
				return selectCommand;
			}
			set
			{
				selectCommand = value;
			}
		}
		public DB2Command DeleteCommand
		{
			get
			{
				return deleteCommand;
			}
			set
			{
				deleteCommand = value;
			}
		}
		public DB2Command InsertCommand
		{
			get
			{
				return insertCommand;
			}
			set
			{
				insertCommand = value;
			}
		}
		public DB2Command UpdateCommand
		{
			get
			{
				return updateCommand;
			}
			set
			{
				updateCommand = value;
			}
		}
		private DB2Command selectCommand;
		private DB2Command deleteCommand;
		private DB2Command insertCommand;
		private DB2Command updateCommand;
		private DB2DataAdapter dataAdapter;
	}
}
