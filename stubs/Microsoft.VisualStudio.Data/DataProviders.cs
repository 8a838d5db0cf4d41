// Part of the plain stand-in for the environment's data-design services (Microsoft.VisualStudio.Data,
// see README): the registered data providers. The environment (a test or the example) registers
// them with AddProvider.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Data
{
	/// <summary>
	/// The data providers known to the environment.
	/// </summary>
	[Guid("7bc56d55-7d2f-4d30-990a-029399dbf632")]
	public class DataProviderManager
	{
		private readonly List<DataProvider> providers = new List<DataProvider>();

		/// <summary>
		/// Registers a provider under its guid with its invariant name (the environment's call).
		/// </summary>
		public DataProvider AddProvider(Guid guid, string invariantName)
		{
			DataProvider provider = new DataProvider(guid);
			provider.Properties["InvariantName"] = invariantName;
			providers.Add(provider);
			return provider;
		}

		public DataProvider[] GetDataProviders()
		{
			return providers.ToArray();
		}

		/// <summary>
		/// Gives the provider registered under the guid, or null.
		/// </summary>
		public DataProvider GetDataProvider(Guid guid)
		{
			return providers.Find(p => p.Guid == guid);
		}
	}

	/// <summary>
	/// One registered data provider and its properties.
	/// </summary>
	public class DataProvider
	{
		internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

		internal DataProvider(Guid guid)
		{
			Guid = guid;
		}

		public Guid Guid { get; private set; }

		/// <summary>
		/// Gives the named property, or null when the provider has none of that name.
		/// </summary>
		public object GetProperty(string name)
		{
			object value;
			return Properties.TryGetValue(name, out value) ? value : null;
		}
	}
}
