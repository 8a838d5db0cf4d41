/*
 * Keeps a static list with one AdapterCommandSet per DB2DataAdapter, holding the adapter's four
 * commands. SyncCommands and RefreshCommands do the same thing: they copy the current commands
 * into the existing set or register a new one. Registering also subscribes to the adapter's
 * Disposed event. When that event fires, every non-null command held in the set is disposed and
 * the set is dropped from the list.
 */
using System;
using IBM.Data.DB2;


namespace IBM.Data.Tools.CommandCache.nongui
{
	public class AdapterCommandRegistry
	{
		static AdapterCommandRegistry()
		{
			CommandSets = new System.Collections.ArrayList();
		}

		public static void SyncCommands(DB2DataAdapter adapter)
		{
			AdapterCommandSet commandSet = FindCommandSet(adapter);
			if (commandSet != null)
			{
				CopyCommands(commandSet, adapter);
			}
			else
			{
				Register(adapter);
			}
		}

		private static void Register(DB2DataAdapter adapter)
		{
			// Register runs only when no set exists, so the handler is attached once per
			// registration.
			adapter.Disposed += new EventHandler(OnAdapterDisposed);
			AdapterCommandSet commandSet = new AdapterCommandSet(adapter);
			CommandSets.Add(commandSet);
		}

		public static void RefreshCommands(DB2DataAdapter adapter)
		{
			AdapterCommandSet commandSet = FindCommandSet(adapter);
			if (commandSet == null)
			{
				Register(adapter);
				return;
			}
			CopyCommands(commandSet, adapter);
		}

		private static void CopyCommands(AdapterCommandSet commandSet, DB2DataAdapter adapter)
		{
			commandSet.SelectCommand = adapter.SelectCommand;
			commandSet.DeleteCommand = adapter.DeleteCommand;
			commandSet.InsertCommand = adapter.InsertCommand;
			commandSet.UpdateCommand = adapter.UpdateCommand;
		}

		public static AdapterCommandSet FindCommandSet(DB2DataAdapter adapter)
		{
			if (adapter == null)
				return null;

			foreach (AdapterCommandSet commandSet in CommandSets)
			{
				// A linear scan that compares with Equals; a null adapter returns null earlier.
				if (commandSet.DB2DataAdapterInstance.Equals(adapter))
					return commandSet;
			}
			return null;
		}

		private static void OnAdapterDisposed(object sender, EventArgs e)
		{
			DB2DataAdapter adapter = (DB2DataAdapter)sender;
			AdapterCommandSet commandSet = FindCommandSet(adapter);
			if (commandSet == null)
				return;

			// These are the commands recorded at the last sync, which may differ from the
			// adapter's current ones if they were replaced since.
			if (commandSet.InsertCommand != null)
				commandSet.InsertCommand.Dispose();
			if (commandSet.SelectCommand != null)
				commandSet.SelectCommand.Dispose();
			if (commandSet.DeleteCommand != null)
				commandSet.DeleteCommand.Dispose();
			if (commandSet.UpdateCommand != null)
				commandSet.UpdateCommand.Dispose();

			CommandSets.Remove(commandSet);
		}

		public static System.Collections.ArrayList CommandSets;
	}
}
