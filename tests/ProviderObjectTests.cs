/*
 * Tests DbUtilities copying and cloning of DB2 commands, AdapterCommandRegistry tracking of a
 * DB2DataAdapter's commands, and the static current ExplorerContext. Command builds a
 * stored-procedure command whose properties and two parameters all carry distinct values.
 * AssertSameParameters then requires every copied parameter to be a new object with equal fields.
 * Registry and context state are static, so each test leaves them as it found them.
 */
using System.Data;
using IBM.Data.DB2;
using IBM.Data.Tools.CommandCache.nongui;
using IBM.Data.Tools.CommandCache.nongui.utilities;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	// The adapter registry and the current explorer context are static: their tests are all here.
	public class ProviderObjectTests
	{
		/// <summary>
		/// The two parameters differ in type, size, direction, nullability, precision, source
		/// column, source version and value, so a copy that drops or swaps any of these fails the
		/// comparison.
		/// </summary>
		static DB2Command Command()
		{
			DB2Command c = new DB2Command("CALL P(?, ?)", new DB2Connection("Database=SAMPLE"));
			c.CommandTimeout = 5;
			c.CommandType = CommandType.StoredProcedure;
			c.UpdatedRowSource = UpdateRowSource.OutputParameters;
			c.Parameters.Add(new DB2Parameter("A", DB2Type.Integer, 4, ParameterDirection.Input, false, 10, 0, "COL_A", DataRowVersion.Original, 7));
			c.Parameters.Add(new DB2Parameter("B", DB2Type.VarChar, 20, ParameterDirection.Output, true, 0, 0, "COL_B", DataRowVersion.Current, null));
			return c;
		}

		/// <summary>
		/// Parameters are compared by position, ten properties at a time as arrays. NotSame
		/// requires each copied parameter to be a new object rather than the source's.
		/// </summary>
		static void AssertSameParameters(DB2Command expected, DB2Command actual)
		{
			Assert.Equal(expected.Parameters.Count, actual.Parameters.Count);
			for (int i = 0; i < expected.Parameters.Count; i++)
			{
				DB2Parameter e = expected.Parameters[i], a = actual.Parameters[i];
				Assert.NotSame(e, a);
				Assert.Equal(new object[] { e.ParameterName, e.DB2Type, e.Size, e.Direction, e.IsNullable, e.Precision, e.Scale, e.SourceColumn, e.SourceVersion, e.Value },
					new object[] { a.ParameterName, a.DB2Type, a.Size, a.Direction, a.IsNullable, a.Precision, a.Scale, a.SourceColumn, a.SourceVersion, a.Value });
			}
		}

		[Fact]
		public void CloneCommandCopiesEverythingAndClonesTheConnection()
		{
			DB2Command source = Command();
			DB2Command copy = DbUtilities.CloneCommand(source);
			Assert.NotSame(source, copy);
			Assert.Equal("CALL P(?, ?)", copy.CommandText);
			Assert.Equal(5, copy.CommandTimeout);
			Assert.Equal(CommandType.StoredProcedure, copy.CommandType);
			Assert.Equal(UpdateRowSource.OutputParameters, copy.UpdatedRowSource);
			// CloneCommand is expected to make a new connection with the same connection string,
			// and both clone methods return null for null.
			Assert.NotSame(source.Connection, copy.Connection);
			Assert.Equal("Database=SAMPLE", copy.Connection.ConnectionString);
			AssertSameParameters(source, copy);
			Assert.Null(DbUtilities.CloneCommand(null));
			Assert.Null(DbUtilities.CloneConnection(null));
		}

		[Fact]
		public void CopyCommandSharesTheConnectionAndReplacesParameters()
		{
			DB2Command source = Command();
			DB2Command target = new DB2Command();
			// The target's extra blank parameter must be gone afterwards, because the counts are
			// compared, so the list is replaced, not appended to.
			target.Parameters.Add(new DB2Parameter());
			Assert.Same(target, DbUtilities.CopyCommand(target, source, false));
			// Unlike CloneCommand, CopyCommand with false shares the source's connection object.
			Assert.Same(source.Connection, target.Connection);
			AssertSameParameters(source, target);
			// CopyParameters alone replaces the list again, not adding to it.
			DbUtilities.CopyParameters(target, source);
			AssertSameParameters(source, target);
			source.Connection = null;
			// With the source's connection set to null, CopyCommand with true also leaves the
			// target's connection null.
			Assert.Null(DbUtilities.CopyCommand(target, source, true).Connection);
		}

		[Fact]
		public void RegistrySyncsRefreshesFindsAndDisposesWithTheAdapter()
		{
			DB2DataAdapter adapter = new DB2DataAdapter();
			adapter.SelectCommand = new DB2Command();
			adapter.InsertCommand = new DB2Command();
			// An adapter is unknown until it is synced, and FindCommandSet returns null both for
			// it and for null.
			Assert.Null(AdapterCommandRegistry.FindCommandSet(adapter));
			Assert.Null(AdapterCommandRegistry.FindCommandSet(null));
			AdapterCommandRegistry.SyncCommands(adapter);
			// The set holds the adapter and the very command objects it had when synced.
			// UpdateCommand was never set, so it stays null.
			AdapterCommandSet set = AdapterCommandRegistry.FindCommandSet(adapter);
			Assert.Same(adapter, set.DB2DataAdapterInstance);
			Assert.Same(adapter.SelectCommand, set.SelectCommand);
			Assert.Null(set.UpdateCommand);

			DB2Command old = adapter.SelectCommand;
			adapter.SelectCommand = new DB2Command();
			adapter.UpdateCommand = new DB2Command();
			// Refreshing a known adapter updates its existing set in place with the current
			// commands, and a later SyncCommands picks up a newly added DeleteCommand the same
			// way.
			AdapterCommandRegistry.RefreshCommands(adapter);
			Assert.Same(set, AdapterCommandRegistry.FindCommandSet(adapter));
			Assert.Same(adapter.SelectCommand, set.SelectCommand);
			Assert.Same(adapter.UpdateCommand, set.UpdateCommand);
			adapter.DeleteCommand = new DB2Command();
			AdapterCommandRegistry.SyncCommands(adapter);
			Assert.Same(adapter.DeleteCommand, set.DeleteCommand);

			int disposed = 0;
			// Of the five commands watched, four report disposal when the adapter is disposed: the
			// replaced old SelectCommand does not. The adapter's set is then gone from the
			// registry.
			foreach (DB2Command c in new DB2Command[] { old, adapter.SelectCommand, adapter.InsertCommand, adapter.UpdateCommand, adapter.DeleteCommand })
				c.Disposed += (s, e) => disposed++;
			adapter.Dispose();
			Assert.Equal(4, disposed);
			Assert.Null(AdapterCommandRegistry.FindCommandSet(adapter));

			// Refreshing an unknown adapter registers it.
			DB2DataAdapter other = new DB2DataAdapter();
			AdapterCommandRegistry.RefreshCommands(other);
			// Disposing this adapter removes its set again.
			Assert.NotNull(AdapterCommandRegistry.FindCommandSet(other));
			other.Dispose();
			Assert.Null(AdapterCommandRegistry.FindCommandSet(other));
		}

		/// <summary>
		/// Overrides ReadValue so the test can see GetCurrentValue read through whichever context
		/// is current.
		/// </summary>
		class ValueContext : ExplorerContext
		{
			public override object ReadValue()
			{
				return "selected";
			}
		}

		[Fact]
		public void ExplorerContextRegistersAndReadsThrough()
		{
			// The current context is cleared first and last because it is static state shared with
			// other tests. A plain ExplorerContext is expected to read null.
			ExplorerContext.SetCurrent(null);
			Assert.Null(ExplorerContext.GetCurrentValue());
			ValueContext context = new ValueContext();
			ExplorerContext.SetCurrent(context);
			Assert.Same(context, ExplorerContext.GetCurrent());
			Assert.Equal("selected", ExplorerContext.GetCurrentValue());
			ExplorerContext.SetCurrent(new ExplorerContext());
			Assert.Null(ExplorerContext.GetCurrentValue());
			ExplorerContext.SetCurrent(null);
		}
	}
}
