namespace IBM.Data.Tools.Archive {
   using IBM.Data.Tools.db2vcxml;
   using IBM.Data.Tools.db2vutlx;
   using IBM.Data.Tools.Provider.Common;
   using Microsoft.VisualStudio.Data;
   using System;
   using System.Collections.Generic;
   using System.Data.Common;
   using System.Runtime.InteropServices;
   using System.Xml;
   using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

   /// <summary>
   /// These are a set of helper methods for the common needs when working with the MVS tree.
   /// </summary>
   [ComVisible(false)]
   public class MVSDataHelpers 
   {
      private const TraceWriter.TraceCategory ToolId = TraceWriter.TraceCategory.Tools;
      private const int AssemblyCodeNumber = 6;
      private static readonly string TraceFileName = "MVSDataHelpers.cs";

      private static TraceWriter HierarchyFromConnectionStringTrace = new TraceWriter();
      private static TraceWriter ConnectionFromEncryptedTrace = new TraceWriter();
      private static TraceWriter ConnectionFromConnectionStringTrace = new TraceWriter();
      private static TraceWriter HierarchyFromConnectionTrace = new TraceWriter();
      private static TraceWriter ProviderGuidTrace = new TraceWriter();
      private static TraceWriter InvariantNameTrace = new TraceWriter();
      private static TraceWriter HierarchyFromVSConnectionTrace = new TraceWriter();
      private static TraceWriter ConnectionStringFromEncryptedTrace = new TraceWriter();
      private static TraceWriter CorrectConnectionXmlTrace = new TraceWriter();

      #region HierarchyAccessorFromConnectionString

      /// <summary>
      /// Given a connection string, this function finds the connection object and returns a DataViewHierarchyAccessor.
      /// </summary>
      /// <param name="connectionManager">The DataExplorerConnectionManager</param>
      /// <param name="cf">The DataConnectionFactory</param>
      /// <param name="invariantName">The InvariantName we are looking for.</param>
      /// <param name="encryptedConnectionString">The connection string we are processing.</param>
      /// <param name="conn">Returns the connection object.</param>
      /// <param name="dv">Returns the DataViewHierarchyAccessor</param>
      /// <returns>True on success false on failure</returns>
      public static bool HierarchyAccessorFromConnectionString(
                          DataExplorerConnectionManager connectionManager,
                          DataConnectionFactory cf,
                          Guid invariantName,
                          string encryptedConnectionString,
                          out DataExplorerConnection conn,
                          out DataViewHierarchyAccessor dv) 
      {
        const string traceOn = "MVSDataHelpers.HierarchyAccessorFromConnectionString";
        const int probeId = 0;
        #region trace
        HierarchyFromConnectionStringTrace.FuncIn(traceOn, ToolId,
                         AssemblyCodeNumber, TraceFileName, probeId);
        #endregion

        bool ret = false;

        conn = null;
        dv = null;

        if (ConnectionFromConnectionString(connectionManager,
                            cf, invariantName, encryptedConnectionString, out conn)) 
        {
            ret = HierarchyAccessorFromConnection(conn,out dv);
        }
        #region trace
        HierarchyFromConnectionStringTrace.FuncOut(probeId, ret ? 1 : 0);
        #endregion

        return ret;
      }
      #endregion
      #region ConnectionFromEncryptedConnectionString

      /// <summary>
      /// Given the invariantName and encryptedConnectionString, this function finds the connection object of the existing connection.
      /// </summary>
      /// <param name="connectionManager">The DataExplorerConnectionManager</param>
      /// <param name="invariantName">The InvariantName we are looking for.</param>
      /// <param name="encryptedConnectionString">The connection string we are processing.</param>
      /// <param name="conn">Returns the connection object.</param>
      /// <returns>True on success false on failure</returns>
      public static bool ConnectionFromEncryptedConnectionString(
                          DataExplorerConnectionManager connectionManager,
                          Guid invariantName,
                          string encryptedConnectionString,
                          out DataExplorerConnection conn) 
      {
         const string traceOn = "MVSDataHelpers.ConnectionFromEncryptedConnectionString";
         const int probeId = 0;
         #region trace
         ConnectionFromEncryptedTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion
         // The boolean asks FindConnection to treat the string as encrypted. The method always
         // returns true, even when no connection is found, so callers must check conn for null.
         conn = connectionManager.FindConnection(invariantName, encryptedConnectionString, true);
         #region trace
         ConnectionFromEncryptedTrace.FuncOut(probeId, 1);
         #endregion
         return true;
      }
      #endregion
      #region ConnectionFromConnectionString

      /// <summary>
      /// Given the invariantName and connectionString, this function finds the connection object of the existing connection.
      /// </summary>
      /// <param name="connectionManager">The DataExplorerConnectionManager</param>
      /// <param name="cf">The DataConnectionFactory</param>
      /// <param name="invariantName">The InvariantName we are looking for.</param>
      /// <param name="encryptedConnectionString">The connection string we are processing.</param>
      /// <param name="conn">Returns the connection object.</param>
      /// <returns>True on success false on failure</returns>
      public static bool ConnectionFromConnectionString(
                          DataExplorerConnectionManager connectionManager,
                          DataConnectionFactory cf,
                          Guid invariantName,
                          string encryptedConnectionString,
                          out DataExplorerConnection conn) 
      {
         const string traceOn = "MVSDataHelpers.ConnectionFromConnectionString";
         const int probeId = 0;
         #region trace
         ConnectionFromConnectionStringTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion

         conn = null;
         // The search string and every stored string have their passwords removed before
         // comparison, so a connection saved with a password still matches a search string that
         // lacks one, and the reverse.
         encryptedConnectionString = StripPasswordFromConnectionString(encryptedConnectionString);

         // DbConnectionStringBuilder parses the string into key/value pairs, so EquivalentTo below
         // ignores key order and whitespace instead of comparing raw text. Parsing a malformed
         // search string throws here, outside the per-connection try block, so it reaches the
         // caller.
         DbConnectionStringBuilder ecsb = new DbConnectionStringBuilder();
         ecsb.ConnectionString = encryptedConnectionString;

         // Linear scan that stops at the first equivalent connection; if several saved connections
         // differ only in password, the earliest one returned by GetConnections wins.
         foreach (DataExplorerConnection dataConn in connectionManager.GetConnections())
         {
            string cstr;
            // A connection whose string cannot be decrypted or parsed is written to the trace and
            // skipped, so one bad entry does not stop the search through the rest.
            try
            {
               // Only connections of the requested provider are decrypted; all others are skipped
               // without cost.
               if (invariantName.Equals(dataConn.Provider))
               {
                  // The stored string is encrypted, so it is turned back into clear text before it
                  // can be compared with the search string.
                  if (ConnectionStringFromEncryptedConnectionString(cf,
                                                                    invariantName,
                                                                    dataConn.EncryptedConnectionString,
                                                                    out cstr))
                  {
                     cstr = StripPasswordFromConnectionString(cstr);
                     DbConnectionStringBuilder csb = new DbConnectionStringBuilder();
                     csb.ConnectionString = cstr;
                     if (ecsb.EquivalentTo(csb))
                     {
                        conn = dataConn;
                        break;
                     }
                  }
               } // End if
            }
            catch (Exception e)
            {
               ConnectionFromConnectionStringTrace.ErrorST(probeId,
                                 e.ToString(),
                                 Marshal.GetHRForException(e));
            }
         } // End foreach
         
         #region trace
         ConnectionFromConnectionStringTrace.FuncOut(probeId, 1);
         #endregion
         // Success depends only on whether a match was found; the trace above always records 1.
         return conn != null;
      }
      #endregion

      #region HierarchyAccessorFromConnection

      /// <summary>
      /// Given a connection, this function creates the DataViewHierarchyAccessor.
      /// </summary>
      /// <param name="conn">The DataExplorerConnection</param>
      /// <param name="dv">Returns the DataViewHierarchyAccessor</param>
      /// <returns>True on success false on failure</returns>
      public static bool HierarchyAccessorFromConnection(
                         DataExplorerConnection conn,
                         out DataViewHierarchyAccessor dv) 
      {
          const string traceOn = "MVSDataHelpers.HierarchyAccessorFromConnection";
          const int probeId = 0;
          #region trace
          HierarchyFromConnectionTrace.FuncIn(traceOn, ToolId,
                           AssemblyCodeNumber, TraceFileName, probeId);
          #endregion
          // Throws if conn is null; callers pass a connection already checked for null.
          dv = new DataViewHierarchyAccessor(conn.Hierarchy);
          #region trace
          HierarchyFromConnectionTrace.FuncOut(probeId, 1);
          #endregion
          return true;
      }
      #endregion
      #region ProviderGuidFromInvariantName

      /// <summary>
      /// This method is used to find the provider guid(VS internal) based on 
      /// the InvariantName.
      /// </summary>
      /// <param name="providerManager">The DataProviderManager</param>
      /// <param name="invariantName">The InvariantName we are looking for.</param>
      /// <param name="invariantGuid">Returns the provider guid for the given InvariantName.</param>
      /// <returns>True on success false on failure</returns>
      public static bool ProviderGuidFromInvariantName(
                          DataProviderManager providerManager, 
                          string invariantName,
                          out Guid invariantGuid)
      {
         const string traceOn = "MVSDataHelpers.ProviderGuidFromInvariantName";
         const int probeId = 0;
         #region trace
         ProviderGuidTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion	

         invariantGuid = Guid.Empty;
         // The first provider whose InvariantName property exactly matches, case included, wins.
         // Guid.Empty serves as the "not found" marker, so the return value and the out value
         // always agree.
         foreach (DataProvider dataProvider in providerManager.GetDataProviders())
         {
            string iname = (string)dataProvider.GetProperty("InvariantName");
            // invariantName is the receiver of Equals, so a null name throws here instead of
            // returning false.
            if (invariantName.Equals(iname))
            {
               invariantGuid = dataProvider.Guid;
               break;
            }
         }

         #region trace
         ProviderGuidTrace.FuncOut(probeId, invariantGuid != Guid.Empty ? 1 : 0);
         #endregion	
         return invariantGuid != Guid.Empty;
      }
      #endregion
      #region InvariantNameFromProviderGuid

      /// <summary>
      /// This method is used to get the corresponding InvariantName for a given
      /// provider's guid(VS internal).
      /// </summary>
      /// <param name="providerManager">The DataProviderManager</param>
      /// <param name="vsGuid">The InvariantName for the given guid is returned.</param>
      /// <param name="invariantName">Returns the provider's InvariantName</param>
      /// <returns>True on success false on failure</returns>
      public static bool InvariantNameFromProviderGuid(
                          DataProviderManager providerManager,
                          Guid vsGuid,
                          out string invariantName) 
      {
          const string traceOn = "MVSDataHelpers.InvariantNameFromProviderGuid";
         const int probeId = 0;
         #region trace
         InvariantNameTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion	
         // No null check is made and the method always returns true; an unregistered guid fails
         // when GetProperty is called, not through the return value.
         DataProvider dataProvider = providerManager.GetDataProvider(vsGuid);
         invariantName = (string)dataProvider.GetProperty("InvariantName");

         #region trace
         InvariantNameTrace.FuncOut(probeId, 1);
         #endregion	
         return true;
      }
      #endregion
      #region HierarchyAccessorFromVSConnection
      /// <summary>
      /// This method is used to get the DataViewHierarchyAccessor.
      /// </summary>
      /// <param name="providerManager">The DataProviderManager</param>
      /// <param name="cm">THe DataExplorerConnectionManager</param>
      /// <param name="dcf">The DataConnectionFactory</param>
      /// <param name="vsconn">The VSConnection which would have the encrypted 
      /// connection string and the InvariantName for the connection</param>
      /// <param name="dv">Returns the correct DataViewHierarchyAccessor for the 
      /// given VSConnection</param>
      /// <returns>True on success false on failure</returns>
      public static bool HierarchyAccessorFromVSConnection(
                  DataProviderManager providerManager,
                  DataExplorerConnectionManager cm,
                  DataConnectionFactory dcf,
                  VSConnection vsconn,
                  out DataViewHierarchyAccessor dv) 
      {
          const string traceOn = "MVSDataHelpers.HierarchyAccessorFromVSConnection";
         const int probeId = 0;
         #region trace
         HierarchyFromVSConnectionTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion	
         dv = null;
         bool retVal = false;
         // This is the string stored in the VSConnection, which may lack the password;
         // ConnectionFromConnectionString strips passwords on both sides, so a match is still
         // found.
         string encryptedConnectionString = vsconn.DataConn.ConnString;
         Guid invariantGuid = System.Guid.Empty;		
         DataExplorerConnection conn = null;

         // The stored provider name is mapped to the provider guid first, because saved
         // connections are keyed by guid; an unknown provider makes the whole lookup return false.
         if (ProviderGuidFromInvariantName(providerManager,vsconn.DataConn.InvariantName,out invariantGuid)) 
         {
            retVal = HierarchyAccessorFromConnectionString(
               cm,
               dcf,
               invariantGuid,
               encryptedConnectionString,
               out conn,
               out dv);
         }

         #region trace
         HierarchyFromVSConnectionTrace.FuncOut(probeId, retVal ? 1 : 0);
         #endregion	
         return retVal;
      }

      /// <summary>
      /// This method is used to get the DataViewHierarchyAccessor, taking the needed services from the service provider.
      /// </summary>
      /// <param name="serviceProvider">The service provider</param>
      /// <param name="vsconn">The VSConnection which would have the encrypted 
      /// connection string and the InvariantName for the connection</param>
      /// <param name="dv">Returns the correct DataViewHierarchyAccessor for the 
      /// given VSConnection</param>
      /// <returns>True on success false on failure</returns>
      public static bool HierarchyAccessorFromServiceConnection(
                  IServiceProvider serviceProvider,
                  VSConnection vsconn,
                  out DataViewHierarchyAccessor dv) 
      {
         // None of the three services is checked for null; a missing service fails later, inside
         // HierarchyAccessorFromVSConnection.
         DataProviderManager providerManager = ServiceLocator.GetService<DataProviderManager>(serviceProvider);
         DataExplorerConnectionManager cm = ServiceLocator.GetService<DataExplorerConnectionManager>(serviceProvider);
         DataConnectionFactory dcf = ServiceLocator.GetService<DataConnectionFactory>(serviceProvider);
         return HierarchyAccessorFromVSConnection(providerManager, cm, dcf, vsconn, out dv);
      }
      
      #endregion

      #region ConnectionStringFromVSConnection

      /// <summary>
      /// Gets the clear text connection string of the connection behind the given hierarchy accessor.
      /// </summary>
      private static bool ConnectionStringFromHierarchyAccessor(
                  DataProviderManager providerManager,
                  DataConnectionFactory cf,
                  VSConnection vsconn,
                  DataViewHierarchyAccessor dv,
                  out string cs) 
      {
         cs = null;
         Guid invariantGuid = System.Guid.Empty;
         string invariantName = vsconn.DataConn.InvariantName;
         // The encrypted string is taken from the matched live connection rather than from vsconn,
         // so the result carries whatever the saved connection holds, password included.
         string encryptedConnectionString = dv.Connection.EncryptedConnectionString;
         if (ProviderGuidFromInvariantName(providerManager, invariantName, out invariantGuid)) 
         {
            return ConnectionStringFromEncryptedConnectionString(cf, invariantGuid, encryptedConnectionString, out cs);
         }
         return false;
      }

      /// <summary>
      /// Gets the clear text connection string for the given VSConnection.
      /// </summary>
      /// <param name="providerManager">The DataProviderManager</param>
      /// <param name="cf">The DataConnectionFactory</param>
      /// <param name="cm">The DataExplorerConnectionManager</param>
      /// <param name="vsconn">The VSConnection we are processing.</param>
      /// <param name="cs">Returns the connection string.</param>
      /// <returns>True on success false on failure</returns>
      public static bool ConnectionStringFromVSConnection(
                  DataProviderManager providerManager,
                  DataConnectionFactory cf,
                  DataExplorerConnectionManager cm,
                  VSConnection vsconn,
                  out string cs) 
      {
         cs = null;
         DataViewHierarchyAccessor dv = null;
         // The saved connection must be found first; its encrypted string is then decrypted
         // through the provider guid.
         if (HierarchyAccessorFromVSConnection(providerManager, cm, cf, vsconn, out dv)) 
         {
            return ConnectionStringFromHierarchyAccessor(providerManager, cf, vsconn, dv, out cs);
         }
         return false;
      }
      #endregion

      #region CorrectConnectionStringInConnectionXml

      /// <summary>
      /// Replaces the connection string in the connection XML with the full connection string of the matching connection.
      /// </summary>
      /// <param name="connectionManager">The DataExplorerConnectionManager</param>
      /// <param name="providerManager">The DataProviderManager</param>
      /// <param name="cf">The DataConnectionFactory</param>
      /// <param name="xmlString">The connection XML; returns the updated XML.</param>
      /// <returns>True if the connection string was replaced</returns>
      public static bool CorrectConnectionStringInConnectionXml(
         DataExplorerConnectionManager connectionManager,
         DataProviderManager providerManager,
         DataConnectionFactory cf,
         ref string xmlString) 
      {
         const string traceOn = "MVSDataHelpers.CorrectConnectionStringInConnectionXML";
         const int probeId = 0;
         #region trace
         CorrectConnectionXmlTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion
         XmlDocument doc = new XmlDocument();
         // A null resolver keeps LoadXml from fetching external DTDs or entities named in the
         // connection XML.
         doc.XmlResolver = null;
         doc.LoadXml(xmlString);
         // Both attributes are optional. A missing attribute becomes an empty string; an empty
         // provider name then matches no provider, so ret stays false and xdConnectionString is
         // never written through while null.
         XmlNode xdConnectionString = doc.SelectSingleNode("/DATACONNECTION/@DBCONNSTRING");
         XmlNode xdType = doc.SelectSingleNode("/DATACONNECTION/@DBTYPE");
         string invariantName = (xdType!=null) ? xdType.Value : "";
         string connectionString = (xdConnectionString!=null) ? xdConnectionString.Value : "";
         bool ret = ConnectionStringWithPasswordFromConnectionStringWithoutPassword(
            connectionManager, providerManager, cf, invariantName, ref connectionString);
         if (ret)
         {
            xdConnectionString.Value = connectionString;
         }
         // The XML is serialized again even when nothing was replaced, so on failure xmlString can
         // still differ in formatting from the input.
         xmlString = doc.InnerXml;
         #region trace
         CorrectConnectionXmlTrace.FuncOut(probeId, ret ? 1 : 0);
         #endregion
         return ret;
      }
      #endregion

      #region TryGetConnectionStringWithPasswordFromConnectionStringWithoutPassword
      /// <summary>
      /// Discover if the given connection string doesn't have the password.  Try to add it if we can.
      /// </summary>
      /// <param name="connectionManager">The DataExplorerConnectionManager</param>
      /// <param name="providerManager">The DataProviderManager</param>
      /// <param name="cf">The DataConnectionFactory</param>
      /// <param name="invariantName">The InvariantName of the connection's provider.</param>
      /// <param name="connectionString">The connection string; returns the connection string with the password.</param>
      /// <returns>True on success false on failure</returns>
      public static bool ConnectionStringWithPasswordFromConnectionStringWithoutPassword(
         DataExplorerConnectionManager connectionManager,
         DataProviderManager providerManager,
         DataConnectionFactory cf,
         string invariantName,
         ref string connectionString)
      {
          const string traceOn = "MVSDataHelpers.ConnectionStringWithPasswordFromConnectionStringWithoutPassword(DataExplorerConnectionManager, DataProviderManager, DataConnectionFactory, string, ref string)";
         const int probeId = 0;
         #region trace
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName);
         #endregion

         bool ret = false;
         Guid vsguid = System.Guid.Empty;
         DataViewHierarchyAccessor dhv = null;
         DataExplorerConnection connection = null;

         // The steps run in a fixed order: provider guid, then matching saved connection, then its
         // hierarchy, then decryption. Any failed step leaves connectionString unchanged and
         // returns false.
         if (ProviderGuidFromInvariantName(providerManager, invariantName, out vsguid))
         {
            if (ConnectionFromConnectionString(connectionManager, cf, vsguid, connectionString, out connection))
            {
               if (HierarchyAccessorFromConnection(connection, out dhv))
               {
                  // The connection is opened before its encrypted string is read back. After Open,
                  // the stored string can hold details, such as a password entered at open time,
                  // that the saved form did not have.
                  dhv.Connection.Open();
                  
                  string cstr;
                  // The string is read from connection, the same object behind dhv.Connection,
                  // once the open has completed.
                  if (ConnectionStringFromEncryptedConnectionString(cf, vsguid, connection.EncryptedConnectionString, out cstr))
                  {
                     connectionString = cstr;
                     ret = true;
                  }
               }
            }
         }
         #region trace
         trace.FuncOut(probeId, ret ? 1 : 0);
         #endregion
         return ret;
      }
      #endregion

      #region StripPasswordFromConnectionString

      /// <summary>
      /// This removes the password from the connection string.
      /// </summary>
      /// <param name="connString">The connection string we are processing.</param>
      /// <returns>The connection string without the password.</returns>
      public static string StripPasswordFromConnectionString(string connString)
      {
         // Every password comparison and removal in this class goes through this one method, so
         // changing it changes how connections are matched.
         return Moniker.RemovePassword(connString);
      }
      #endregion

      #region GetAllConnectionNames


      /// <summary>
      /// For each connection that we have, return the ConnNames for it.
      /// </summary>
      /// <param name="connectionManager">The provider manager gets our datasource names</param>
      /// <returns>The generic string list with our connections.</returns> 
      public static bool GetAllConnectionNames(
         DataExplorerConnectionManager connectionManager,
         DataProviderManager providerManager,
         string invariantName,
         out List<string> listOfConnections)
      {
          const string traceOn = "MVSDataHelpers.GetAllConnectionNames(DataExplorerConnectionManager, DataProviderManager, string, out List<string>)";
         const int probeId = 0;
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName);

         bool ret = true;
         listOfConnections = null;
         Guid guidInvariantName;

         // An unknown provider yields false with a null list, unlike the array overload, which
         // always returns a list.
         ret = ProviderGuidFromInvariantName(providerManager, invariantName, out guidInvariantName);
         if (ret)
         {
            listOfConnections = new List<string>();

            // Build the list of connections from the DataExplorerConnectionManager.
            foreach (DataExplorerConnection dataConn in connectionManager.GetConnections())
            {
               if (!dataConn.Provider.Equals(guidInvariantName))
               {
                  continue;
               }

               // Display names are added unchanged, so duplicates stay in the list.
               listOfConnections.Add(dataConn.DisplayName);
            }

            // Sort the contents of the list.
            listOfConnections.Sort();
         }

         trace.FuncOut(probeId, ret ? 1 : 0);
         return ret;
      }
      /// <summary>
      /// For each connection that we have, return the ConnNames for it.
      /// </summary>
      /// <param name="connectionManager">The provider manager gets our datasource names</param>
      /// <returns>The generic string list with our connections.</returns> 
      public static bool GetAllConnectionNames(
         DataExplorerConnectionManager connectionManager, 
         DataProviderManager providerManager,
         string[] invariantNames,
         out List<string> listOfConnections) 
      {
          const string traceOn = "MVSDataHelpers.GetAllConnectionNames(DataExplorerConnectionManager, DataProviderManager, string, out List<string>)";
         const int probeId = 0;
         #region trace
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName);
         #endregion		
         bool ret = invariantNames.Length == 0;
         // The list is created up front, so callers always get a list, possibly empty.
         listOfConnections = new List<string>();
         for (int i=0;i<invariantNames.Length;i++)
         {
            Guid vsguid;
            // The result is true when any name in the array was known. Unknown names are skipped.
            // A name that appears twice lists its connections twice. An empty array returns true
            // with an empty list.
            if (!ProviderGuidFromInvariantName(providerManager,invariantNames[i],out vsguid))
            {
               continue;
            }
            ret = true;

            // Build the list of connections from the DataExplorerConnectionManager.
            foreach (DataExplorerConnection dataConn in connectionManager.GetConnections())
            {
               if (!dataConn.Provider.Equals(vsguid))
               {
                  continue;
               }

               listOfConnections.Add(dataConn.DisplayName);
            }
         }
         
         // Sort the contents of the list.
         listOfConnections.Sort();

         #region trace
         trace.FuncOut(probeId, ret ? 1 : 0);
         #endregion		
         return ret;
      }
      #endregion

      #region ConnectionStringFromConnectionName

      public static bool ConnectionStringFromConnectionName(
          DataConnectionFactory cf,
         DataExplorerConnectionManager ConnectionManager,
         string connname,
         out string cs) 
      {
          const string traceOn = "MVSDataHelpers.ConnectionStringFromConnectionName(DataConnectionFactory, DataExplorerConnectionManager, string, out string)";
         const int probeId = 0;
         #region trace
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName);
         #endregion
         bool ret = false;
         cs = null;

         // Looks up by display name; an unknown name leaves ret false and cs null.
         DataExplorerConnection conn = ConnectionManager.FindConnection(connname);

         if (conn != null) 
         {
            DataViewHierarchyAccessor dv;

            if (HierarchyAccessorFromConnection(conn, out dv))
            {
               // Opened first, for the same reason as in
               // ConnectionStringWithPasswordFromConnectionStringWithoutPassword: the clear text
               // is read after the open.
               dv.Connection.Open();
               ret = ConnectionStringFromEncryptedConnectionString(cf, conn.Provider, conn.EncryptedConnectionString, out cs);
            }
         }

         #region trace
         trace.FuncOut(probeId, ret ? 1 : 0);
         #endregion

         return ret;
      }

      public static bool ConnectionStringAndInvariantNameFromServiceProvider(
          IServiceProvider serviceProvider,
         string connname,
         out string invariantName,
         out string cs) 
      {
         DataConnectionFactory cf = ServiceLocator.GetService<DataConnectionFactory>(serviceProvider);
         DataExplorerConnectionManager connectionManager = ServiceLocator.GetService<DataExplorerConnectionManager>(serviceProvider);
         DataProviderManager providerManager = ServiceLocator.GetService<DataProviderManager>(serviceProvider);
         return ConnectionStringAndInvariantNameFromConnectionName(cf, connectionManager, providerManager, connname, out invariantName, out cs);
      }

      public static bool ConnectionStringAndInvariantNameFromConnectionName(
          DataConnectionFactory cf,
         DataExplorerConnectionManager ConnectionManager,
         DataProviderManager providerManager,
         string connname,
         out string invariantName,
         out string cs) 
      {
          const string traceOn = "MVSDataHelpers.ConnectionStringAndInvariantNameFromConnectionName(DataConnectionFactory, DataExplorerConnectionManager, string, out string)";
         const int probeId = 0;
         #region trace
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName);
         #endregion
         bool ret = false;
         cs = null;
         invariantName = null;

         DataExplorerConnection conn = ConnectionManager.FindConnection(connname);

         if (conn != null) 
         {
            DataViewHierarchyAccessor dv;

            if (HierarchyAccessorFromConnection(conn, out dv))
            {
               dv.Connection.Open();
               // With a null providerManager, ret stays false, so the connection string is not
               // fetched at all, even though the connection has already been opened.
               if (providerManager != null)
               {
                  ret = InvariantNameFromProviderGuid(providerManager, conn.Provider, out invariantName);
               }
               if (ret)
               {
                  ret = ConnectionStringFromEncryptedConnectionString(cf, conn.Provider, conn.EncryptedConnectionString, out cs);
               }
            }
         }

         #region trace
         trace.FuncOut(probeId, ret ? 1 : 0);
         #endregion

         return ret;
      }
      #endregion
      #region DataConnection

      /// <summary>
      /// This method creates a new DataConnection with encrypted connection string for the given connection name.
      /// </summary>
      /// <param name="_serviceProvider">IServiceProvider</param>
      /// <param name="connname">connection name for which we need to create a DataConnection</param>
      /// <param name="dc">Returns the new DataConnection</param>
      /// <returns>True on success false on failure</returns>
      public static bool DataConnectionFromServiceProvider(
          IServiceProvider _serviceProvider,
         string connname, 
         out DataConnection dc) 
      {
         DataExplorerConnectionManager ConnectionManager = ServiceLocator.GetService<DataExplorerConnectionManager>(_serviceProvider);
         DataConnectionManager dataConnection = ServiceLocator.GetService<DataConnectionManager>(_serviceProvider);
         return DataConnectionFromConnectionName(ConnectionManager,
            dataConnection,connname,out dc);
      }
      /// <summary>
      /// This method creates a new DataConnection with encrypted connection string for the given connection name.
      /// </summary>
      /// <param name="connectionManager">DataExplorerConnectionManager</param>
      /// <param name="dataConnection">DataConnectionManager</param>
      /// <param name="connname">connection name for which we need to create a DataConnection</param>
      /// <param name="dc">Returns the new DataConnection</param>
      /// <returns>True on success false on failure</returns>
      public static bool DataConnectionFromConnectionName(
          DataExplorerConnectionManager connectionManager,
         DataConnectionManager dataConnection,
         string connname, 
         out DataConnection dc) 
      {
          const string traceOn = "MVSDataHelpers.DataConnectionFromConnectionName(DataExplorerConnectionManager, string, out DataConnection)";
         const int probeId = 0;
         #region trace
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion
         
         bool retValue = false;
         dc = null;
         DataExplorerConnection conn = connectionManager.FindConnection(connname);
         if(conn != null)
         {
            // The boolean marks the string as encrypted. The DataConnection is returned without
            // being opened.
            dc = dataConnection.GetDataConnection(conn.Provider,
               conn.EncryptedConnectionString,true);
            retValue = true;
         }

         #region trace
         trace.FuncOut(probeId, retValue ? 1 : 0);
         #endregion
         return retValue;
      }
      #endregion

      #region TryToOpenConnectionFromConnectionName
      /// <summary>
      /// This method is deciding purely on connection state.
      /// </summary>
      /// <param name="connectionManager">DataExplorerConnectionManager</param>
      /// <param name="dataConnection">DataConnectionManager</param>
      /// <param name="connname">The name of the connection</param>
      /// <returns>True if the connection is open</returns>
      public static bool IsConnectionOpen(
                          DataExplorerConnectionManager connectionManager,
                          DataConnectionManager dataConnection, 
                          string connname) 
      {
         const string traceOn = "MVSDataHelpers.ConnectionIsOpen(DataExplorerConnectionManager, DataConnectionManager, string)";
         const int probeId = 0;
         #region trace
         TraceScope trace = new TraceScope(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName);
         #endregion		
         bool ret = false;

         DataExplorerConnection explorerConnection = connectionManager.FindConnection(connname);
         if (explorerConnection != null) 
         {
            // The state is read from the manager's DataConnection for this provider and encrypted
            // string; this method never opens anything, so a closed or unknown connection gives
            // false.
            DataConnection dConn = dataConnection.GetDataConnection(explorerConnection.Provider, explorerConnection.EncryptedConnectionString, true);

            if (dConn != null)
            {
               ret = (dConn.State == DataConnectionState.Open);
            }
         }
         
         #region trace
         trace.FuncOut(probeId, ret ? 1 : 0);
         #endregion		
         return ret;
      }
      public static bool IsConnectionOpenFromServiceProvider(IServiceProvider serviceProvider, string connname)
      {

         #region trace
         TraceScope trace = new TraceScope("MVSDataHelpers.ConnectionIsOpen(IServiceProvider, string)", ToolId,
            AssemblyCodeNumber, TraceFileName);
         #endregion
         bool ret = false;

         DataExplorerConnectionManager connectionManager = ServiceLocator.GetService<DataExplorerConnectionManager>(serviceProvider);
         DataConnectionManager dataConnection = ServiceLocator.GetService<DataConnectionManager>(serviceProvider);
         ret = IsConnectionOpen(connectionManager,dataConnection,connname);

         #region trace
         trace.FuncOut(0, ret ? 1 : 0);
         #endregion		
         return ret;
      }
      #endregion

      #region ConnectionStringFromEncryptedConnectionString
      public static bool ConnectionStringFromEncryptedConnectionString(
                          DataConnectionFactory dcf,
                          Guid invariantName,
                          string encryptedConnstring,
                          out string cs) 
      {
          const string traceOn = "MVSDataHelpers.ConnectionStringFromEncryptedConnectionString";
         const int probeId = 0;
         #region trace
         ConnectionStringFromEncryptedTrace.FuncIn(traceOn, ToolId,
                          AssemblyCodeNumber, TraceFileName, probeId);
         #endregion
         // A temporary connection object exists only to decrypt the string, and it is disposed
         // right after. No null checks are made, so a failed creation throws rather than returning
         // false; the method otherwise always returns true.
         DataConnection connection = dcf.CreateDataConnection(invariantName, encryptedConnstring, true);
         cs = connection.ConnectionSupport.ConnectionString;

         connection.Dispose();

         #region trace
         ConnectionStringFromEncryptedTrace.FuncOut(probeId, 1);
         #endregion
         return true;
      }
      #endregion

   }
}
