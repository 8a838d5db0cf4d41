using System;
using IBM.Data.Tools.CommandCache.nongui.utilities;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Converts SQL identifiers between the user form (as typed and shown: an ordinary name in
	/// upper case, a delimited name in double quotes) and the model form (the catalog's exact name).
	/// </summary>
	public class SQLIdentifierFormatter
	{
		/// <summary>
		/// Gives the user form of a name as typed.
		/// </summary>
		public static string FormatUserIdentifier(string name)
		{
			return DbUtilities.CanonicalizeIdentifier(name);
		}

		/// <summary>
		/// Gives the user form of a catalog name: the name itself when it reads the same as an
		/// ordinary name, otherwise the name delimited.
		/// </summary>
		public static string FormatModelIdentifier(string name)
		{
			if (DbUtilities.CanonicalizeIdentifier(name) == name)
				return name;
			return DbUtilities.QuoteIfSpaced(name);
		}

		/// <summary>
		/// Gives the catalog name of a name in user form.
		/// </summary>
		public static string ParseUserIdentifier(string name)
		{
			return DbUtilities.UnquoteString(name);
		}
	}
}
