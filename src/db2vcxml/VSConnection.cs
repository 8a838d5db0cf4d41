using System;
using System.Xml;

namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// A data connection as the tools save it: <DATACONNECTION DBCONNSTRING="..." DBTYPE="invariant name"/>.
	/// </summary>
	public class VSConnection
	{
		/// <summary>
		/// The connection string and the provider's invariant name of a saved connection.
		/// </summary>
		public class ConnectionData
		{
			public string ConnString;
			public string InvariantName;
		}

		private ConnectionData dataConn = new ConnectionData();

		/// <summary>
		/// Reads the connection XML; a missing attribute gives an empty string.
		/// </summary>
		public VSConnection(string connectionXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(connectionXml);
			XmlNode connString = doc.SelectSingleNode("/DATACONNECTION/@DBCONNSTRING");
			XmlNode type = doc.SelectSingleNode("/DATACONNECTION/@DBTYPE");
			dataConn.ConnString = (connString != null) ? connString.Value : "";
			dataConn.InvariantName = (type != null) ? type.Value : "";
		}

		public ConnectionData DataConn
		{
			get { return dataConn; }
		}
	}
}
