/*
 * Exercises the static helpers aliased as H against an in-memory environment that the constructor
 * builds: a provider manager with two providers, a connection manager holding three saved
 * connections, a connection factory, and a service provider that offers all four. xUnit makes a
 * new instance for each test, so a connection opened in one test stays closed in the others. The
 * tests look up saved connections from plain, encrypted or XML connection strings, restore
 * passwords, map provider names to GUIDs, list connection names and open connections by name.
 */
using System;
using System.Collections.Generic;
using IBM.Data.Tools.Archive;
using IBM.Data.Tools.db2vcxml;
using Microsoft.VisualStudio.Data;
using Xunit;
using H = IBM.Data.Tools.Archive.MVSDataHelpers;

namespace IBM.Data.Tools.Tests
{
	public class ConnectionTests
	{
		/// <summary>
		/// Each GUID is new on every run; Unknown is never registered, so it matches no provider.
		/// </summary>
		static readonly Guid Db2 = Guid.NewGuid(), Other = Guid.NewGuid(), Unknown = Guid.NewGuid();
		/// <summary>
		/// Plain connection string of the SAMPLE entry; later lookups must give back exactly this
		/// text.
		/// </summary>
		const string Sample = "Database=SAMPLE;UID=db2admin;PWD=secret;Server=host:50000";

		// Plays the environment: two providers, three saved connections, all services offered.
		readonly DataProviderManager pm = new DataProviderManager();
		readonly DataConnectionFactory cf = new DataConnectionFactory();
		readonly DataConnectionManager dcm = new DataConnectionManager();
		/// <summary>
		/// Assigned in the constructor because a field initializer cannot read the instance field
		/// dcm.
		/// </summary>
		readonly DataExplorerConnectionManager cm;
		readonly OleServiceProvider sp = new OleServiceProvider();
		/// <summary>
		/// Kept so tests can check with Assert.Same that a lookup returns the saved object itself.
		/// </summary>
		readonly DataExplorerConnection sample;

		public ConnectionTests()
		{
			cm = new DataExplorerConnectionManager(dcm);
			pm.AddProvider(Db2, "IBM.Data.DB2");
			pm.AddProvider(Other, "Other.Client");
			cm.AddConnection("TOOLS", Db2, "Database=TOOLS;UID=u2;PWD=pw2", false);
			// TOOLS is added before SAMPLE, yet listings later come back sorted by name.
			sample = cm.AddConnection("SAMPLE", Db2, Sample, false);
			cm.AddConnection("OTHER", Other, "Data Source=x;User ID=y;Password=z", false);
			// Registering every manager lets the ...FromServiceProvider variants and
			// ServiceLocator resolve them by type.
			foreach (object service in new object[] { pm, cf, dcm, cm })
				sp.AddService(service);
		}

		[Fact]
		public void FindsSavedConnectionFromItsString()
		{
			DataExplorerConnection conn;
			DataViewHierarchyAccessor dv;
			// The query reorders keys, changes key case and spacing and drops PWD, yet still
			// matches SAMPLE.
			Assert.True(H.ConnectionFromConnectionString(cm, cf, Db2, "Server=host:50000; uid=db2admin;Database=SAMPLE", out conn));
			Assert.Same(sample, conn);
			Assert.True(H.ConnectionFromConnectionString(cm, cf, Db2, Sample, out conn));
			Assert.Same(sample, conn);
			// The same string under the Other provider finds nothing, so matching is limited to
			// one provider.
			Assert.False(H.ConnectionFromConnectionString(cm, cf, Other, Sample, out conn));
			Assert.Null(conn);
			Assert.True(H.HierarchyAccessorFromConnectionString(cm, cf, Db2, "Database=SAMPLE;UID=db2admin;Server=host:50000", out conn, out dv));
			Assert.Equal(sample.EncryptedConnectionString, dv.Connection.EncryptedConnectionString);
			Assert.False(H.HierarchyAccessorFromConnectionString(cm, cf, Db2, "Database=NONE", out conn, out dv));
			Assert.Null(dv);

			// The encrypted form differs from the plain one, so the next lookups really go through
			// the encrypted path.
			Assert.NotEqual(Sample, sample.EncryptedConnectionString);
			Assert.True(H.ConnectionFromEncryptedConnectionString(cm, Db2, sample.EncryptedConnectionString, out conn));
			Assert.Same(sample, conn);
			Assert.True(H.HierarchyAccessorFromConnection(conn, out dv));
			Assert.Equal(sample.EncryptedConnectionString, dv.Connection.EncryptedConnectionString);
			// An unknown provider gives true with a null connection, so callers must check conn as
			// well as the result.
			Assert.True(H.ConnectionFromEncryptedConnectionString(cm, Unknown, sample.EncryptedConnectionString, out conn));
			Assert.Null(conn);

			string cs;
			Assert.True(H.ConnectionStringFromEncryptedConnectionString(cf, Db2, sample.EncryptedConnectionString, out cs));
			Assert.Equal(Sample, cs);
			// Both the Password and pwd entries go, including the quoted value containing ';' and
			// the spaces around '='; " UID=u" keeps its leading space.
			Assert.Equal("Database=SAMPLE; UID=u;Server=s", H.StripPasswordFromConnectionString("Database=SAMPLE;Password='a;b'; UID=u;pwd = x;Server=s"));
		}

		[Fact]
		public void MapsProviderNameAndGuid()
		{
			Guid guid;
			string name;
			Assert.True(H.ProviderGuidFromInvariantName(pm, "Other.Client", out guid));
			Assert.Equal(Other, guid);
			// A miss returns false and sets the out GUID to Guid.Empty.
			Assert.False(H.ProviderGuidFromInvariantName(pm, "No.Such", out guid));
			Assert.Equal(Guid.Empty, guid);
			Assert.True(H.InvariantNameFromProviderGuid(pm, Db2, out name));
			Assert.Equal("IBM.Data.DB2", name);
			Assert.Throws<NullReferenceException>(() => H.InvariantNameFromProviderGuid(pm, Unknown, out name));
		}

		[Fact]
		public void ResolvesVSConnectionAndConnectionXml()
		{
			// DBTYPE holds the invariant name, which pm maps to the Db2 GUID; the string has no
			// password and still resolves to SAMPLE.
			VSConnection vsconn = new VSConnection("<DATACONNECTION DBCONNSTRING=\"UID=db2admin;Database=SAMPLE;Server=host:50000\" DBTYPE=\"IBM.Data.DB2\"/>");
			DataViewHierarchyAccessor dv;
			string cs;
			Assert.True(H.HierarchyAccessorFromVSConnection(pm, cm, cf, vsconn, out dv));
			Assert.Equal(sample.EncryptedConnectionString, dv.Connection.EncryptedConnectionString);
			Assert.True(H.HierarchyAccessorFromServiceConnection(sp, vsconn, out dv));
			Assert.Equal(sample.EncryptedConnectionString, dv.Connection.EncryptedConnectionString);
			Assert.True(H.ConnectionStringFromVSConnection(pm, cf, cm, vsconn, out cs));
			Assert.Equal(Sample, cs);
			// An unregistered DBTYPE makes both the accessor lookup and the string lookup return
			// false.
			VSConnection unknown = new VSConnection("<DATACONNECTION DBCONNSTRING=\"Database=SAMPLE\" DBTYPE=\"No.Such\"/>");
			Assert.False(H.HierarchyAccessorFromServiceConnection(sp, unknown, out dv));
			Assert.False(H.ConnectionStringFromVSConnection(pm, cf, cm, unknown, out cs));

			string xml = "<DATACONNECTION DBCONNSTRING=\"Database=TOOLS;UID=u2\" DBTYPE=\"IBM.Data.DB2\" />";
			// The XML is rewritten through ref, so its DBCONNSTRING gains the PWD that is stored
			// for TOOLS.
			Assert.True(H.CorrectConnectionStringInConnectionXml(cm, pm, cf, ref xml));
			Assert.Equal("Database=TOOLS;UID=u2;PWD=pw2", new VSConnection(xml).DataConn.ConnString);
			xml = "<DATACONNECTION DBCONNSTRING=\"Database=TOOLS;UID=u2\" DBTYPE=\"Other.Client\" />";
			// Other.Client has no TOOLS entry, so the result is false and the XML stays as it was.
			Assert.False(H.CorrectConnectionStringInConnectionXml(cm, pm, cf, ref xml));
			Assert.Equal("Database=TOOLS;UID=u2", new VSConnection(xml).DataConn.ConnString);

			cs = "Data Source=x; User ID=y";
			// The result is the saved string: the password is added and the space after ';' is
			// gone.
			Assert.True(H.ConnectionStringWithPasswordFromConnectionStringWithoutPassword(cm, pm, cf, "Other.Client", ref cs));
			Assert.Equal("Data Source=x;User ID=y;Password=z", cs);
			cs = "Data Source=x";
			// A string with fewer keys than the saved entry does not match, and cs is left
			// unchanged.
			Assert.False(H.ConnectionStringWithPasswordFromConnectionStringWithoutPassword(cm, pm, cf, "Other.Client", ref cs));
			Assert.Equal("Data Source=x", cs);
		}

		[Fact]
		public void ListsConnectionNamesOfProviders()
		{
			List<string> names;
			Assert.True(H.GetAllConnectionNames(cm, pm, "IBM.Data.DB2", out names));
			// OTHER is left out and the names are sorted.
			Assert.Equal(new[] { "SAMPLE", "TOOLS" }, names);
			Assert.False(H.GetAllConnectionNames(cm, pm, "No.Such", out names));
			Assert.Null(names);
			// The array overload skips unknown names and merges the rest into one sorted list.
			Assert.True(H.GetAllConnectionNames(cm, pm, new[] { "No.Such", "Other.Client", "IBM.Data.DB2" }, out names));
			Assert.Equal(new[] { "OTHER", "SAMPLE", "TOOLS" }, names);
			// When no name is known this overload still gives an empty list, whereas the
			// single-name overload gives null.
			Assert.False(H.GetAllConnectionNames(cm, pm, new[] { "No.Such" }, out names));
			Assert.Empty(names);
		}

		[Fact]
		public void ReadsAndOpensConnectionsByName()
		{
			Assert.False(H.IsConnectionOpen(cm, dcm, "SAMPLE"));
			Assert.False(H.IsConnectionOpenFromServiceProvider(sp, "TOOLS"));
			DataConnection dc;
			Assert.True(H.DataConnectionFromConnectionName(cm, dcm, "SAMPLE", out dc));
			Assert.Equal(sample.EncryptedConnectionString, dc.EncryptedConnectionString);
			dc.Open();
			// Opening the returned object changes what IsConnectionOpen reports for the name.
			Assert.True(H.IsConnectionOpen(cm, dcm, "SAMPLE"));
			Assert.False(H.DataConnectionFromServiceProvider(sp, "NONE", out dc));
			Assert.Null(dc);
			Assert.False(H.IsConnectionOpenFromServiceProvider(sp, "NONE"));

			string cs, name;
			Assert.True(H.ConnectionStringFromConnectionName(cf, cm, "TOOLS", out cs));
			Assert.Equal("Database=TOOLS;UID=u2;PWD=pw2", cs);
			// TOOLS was closed at the start of the test; reading its string through the factory
			// opened it.
			Assert.True(H.IsConnectionOpenFromServiceProvider(sp, "TOOLS"));
			Assert.False(H.ConnectionStringFromConnectionName(cf, cm, "NONE", out cs));
			Assert.Null(cs);
			// The invariant name and the full plain string, password included, are both returned.
			Assert.True(H.ConnectionStringAndInvariantNameFromServiceProvider(sp, "OTHER", out name, out cs));
			Assert.Equal("Other.Client", name);
			Assert.Equal("Data Source=x;User ID=y;Password=z", cs);
			Assert.True(H.ConnectionStringAndInvariantNameFromConnectionName(cf, cm, pm, "SAMPLE", out name, out cs));
			Assert.Equal(Sample, cs);
			Assert.False(H.ConnectionStringAndInvariantNameFromConnectionName(cf, cm, pm, "NONE", out name, out cs));
			Assert.Null(name);
		}

		[Fact]
		public void ServiceLocatorGetsServicesByType()
		{
			// The exact instances registered in the constructor come back.
			Assert.Same(pm, ServiceLocator.GetService<DataProviderManager>(sp));
			Assert.Same(cm, ServiceLocator.GetService<DataExplorerConnectionManager>(sp));
			Assert.Throws<InvalidCastException>(() => ServiceLocator.GetService<DataConnectionFactory>(new OleServiceProvider()));
		}
	}
}
