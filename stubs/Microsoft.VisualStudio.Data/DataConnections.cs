// Part of the plain stand-in for the environment's data-design services (Microsoft.VisualStudio.Data,
// see README): data connections with encrypted connection strings, the connection pool, and the
// saved (Server Explorer) connections. Strings are encrypted for the current user with
// ProtectedData. No database is reached: Open changes the state only. The environment (a test or
// the example) saves connections with DataExplorerConnectionManager.AddConnection.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.VisualStudio.Data
{
	public enum DataConnectionState
	{
		Closed,
		Open
	}

	internal static class ConnectionStringProtector
	{
		public static string Encrypt(string connectionString)
		{
			byte[] data = Encoding.UTF8.GetBytes(connectionString);
			return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
		}

		public static string Decrypt(string encryptedConnectionString)
		{
			byte[] data = Convert.FromBase64String(encryptedConnectionString);
			return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
		}
	}

	/// <summary>
	/// Gives the clear text of a connection's string.
	/// </summary>
	public class DataConnectionSupport
	{
		private readonly DataConnection connection;

		internal DataConnectionSupport(DataConnection connection)
		{
			this.connection = connection;
		}

		public string ConnectionString
		{
			get { return ConnectionStringProtector.Decrypt(connection.EncryptedConnectionString); }
		}
	}

	/// <summary>
	/// A connection of one provider, holding its connection string encrypted.
	/// </summary>
	public class DataConnection : IDisposable
	{
		internal DataConnection(Guid provider, string connectionString, bool encrypted)
		{
			Provider = provider;
			EncryptedConnectionString = encrypted ? connectionString : ConnectionStringProtector.Encrypt(connectionString);
			ConnectionSupport = new DataConnectionSupport(this);
			State = DataConnectionState.Closed;
		}

		public Guid Provider { get; private set; }

		public string EncryptedConnectionString { get; private set; }

		public DataConnectionSupport ConnectionSupport { get; private set; }

		public DataConnectionState State { get; private set; }

		public void Open()
		{
			State = DataConnectionState.Open;
		}

		public void Dispose()
		{
			State = DataConnectionState.Closed;
		}
	}

	/// <summary>
	/// Makes new, unshared connections.
	/// </summary>
	[Guid("aff4d1d9-7c44-47c1-8cbe-9460fa597c96")]
	public class DataConnectionFactory
	{
		public DataConnection CreateDataConnection(Guid provider, string connectionString, bool encrypted)
		{
			return new DataConnection(provider, connectionString, encrypted);
		}
	}

	/// <summary>
	/// The environment's shared connections: one per provider and connection string.
	/// </summary>
	[Guid("28685829-be55-4326-8aec-2e1b9b418212")]
	public class DataConnectionManager
	{
		private readonly Dictionary<string, DataConnection> connections = new Dictionary<string, DataConnection>();

		public DataConnection GetDataConnection(Guid provider, string connectionString, bool encrypted)
		{
			string clearText = encrypted ? ConnectionStringProtector.Decrypt(connectionString) : connectionString;
			string key = provider.ToString("B") + clearText;
			DataConnection connection;
			if (!connections.TryGetValue(key, out connection))
			{
				connection = new DataConnection(provider, connectionString, encrypted);
				connections.Add(key, connection);
			}
			return connection;
		}
	}

	/// <summary>
	/// A saved connection: its name, provider and shared connection.
	/// </summary>
	public class DataExplorerConnection
	{
		private readonly DataConnection connection;

		internal DataExplorerConnection(string displayName, DataConnection connection)
		{
			DisplayName = displayName;
			this.connection = connection;
			Hierarchy = new DataExplorerHierarchy(connection);
		}

		public string DisplayName { get; private set; }

		public Guid Provider
		{
			get { return connection.Provider; }
		}

		public string EncryptedConnectionString
		{
			get { return connection.EncryptedConnectionString; }
		}

		/// <summary>
		/// The connection's node in the explorer tree; a DataViewHierarchyAccessor reads it.
		/// </summary>
		public object Hierarchy { get; private set; }

		internal string ConnectionString
		{
			get { return connection.ConnectionSupport.ConnectionString; }
		}
	}

	internal class DataExplorerHierarchy
	{
		public DataExplorerHierarchy(DataConnection connection)
		{
			Connection = connection;
		}

		public DataConnection Connection { get; private set; }
	}

	/// <summary>
	/// Gives the connection behind a saved connection's hierarchy.
	/// </summary>
	public class DataViewHierarchyAccessor
	{
		public DataViewHierarchyAccessor(object hierarchy)
		{
			Connection = ((DataExplorerHierarchy)hierarchy).Connection;
		}

		public DataConnection Connection { get; private set; }
	}

	/// <summary>
	/// The saved connections, in the order they were saved.
	/// </summary>
	[Guid("b2e9966a-664a-4428-afde-95a64a8765c3")]
	public class DataExplorerConnectionManager
	{
		private readonly List<DataExplorerConnection> saved = new List<DataExplorerConnection>();
		private readonly DataConnectionManager connections;

		public DataExplorerConnectionManager(DataConnectionManager connections)
		{
			this.connections = connections;
		}

		/// <summary>
		/// Saves a connection under a display name (the environment's call).
		/// </summary>
		public DataExplorerConnection AddConnection(string displayName, Guid provider, string connectionString, bool encrypted)
		{
			DataExplorerConnection connection = new DataExplorerConnection(displayName,
				connections.GetDataConnection(provider, connectionString, encrypted));
			saved.Add(connection);
			return connection;
		}

		public DataExplorerConnection[] GetConnections()
		{
			return saved.ToArray();
		}

		/// <summary>
		/// Gives the saved connection of that display name, or null.
		/// </summary>
		public DataExplorerConnection FindConnection(string displayName)
		{
			return saved.Find(c => c.DisplayName == displayName);
		}

		/// <summary>
		/// Gives the saved connection of the provider whose string holds the same keys and values,
		/// or null.
		/// </summary>
		public DataExplorerConnection FindConnection(Guid provider, string connectionString, bool encrypted)
		{
			DbConnectionStringBuilder wanted = new DbConnectionStringBuilder();
			wanted.ConnectionString = encrypted ? ConnectionStringProtector.Decrypt(connectionString) : connectionString;
			foreach (DataExplorerConnection connection in saved)
			{
				if (connection.Provider != provider)
					continue;
				DbConnectionStringBuilder have = new DbConnectionStringBuilder();
				have.ConnectionString = connection.ConnectionString;
				if (wanted.EquivalentTo(have))
					return connection;
			}
			return null;
		}
	}
}
