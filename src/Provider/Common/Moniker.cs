using System;
using System.Collections.Generic;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Connection string helpers.
	/// </summary>
	public class Moniker
	{
		/// <summary>
		/// Gives the connection string without its password keyword and value (PWD or Password,
		/// any case); the other pairs stay as they were written.
		/// </summary>
		public static string RemovePassword(string connectionString)
		{
			List<string> kept = new List<string>();
			int start = 0;
			while (start <= connectionString.Length)
			{
				int end = EndOfPair(connectionString, start);
				string pair = connectionString.Substring(start, end - start);
				int equals = pair.IndexOf('=');
				string key = (equals < 0 ? pair : pair.Substring(0, equals)).Trim();
				if (!key.Equals("PWD", StringComparison.OrdinalIgnoreCase) &&
					!key.Equals("Password", StringComparison.OrdinalIgnoreCase))
				{
					kept.Add(pair);
				}
				start = end + 1;
			}
			return String.Join(";", kept.ToArray());
		}

		/// <summary>
		/// Gives the index of the ';' that ends the pair starting at start (or the string's length);
		/// a ';' inside a quoted value does not end it.
		/// </summary>
		private static int EndOfPair(string s, int start)
		{
			int i = s.IndexOf('=', start);
			int semicolon = s.IndexOf(';', start);
			if (i < 0 || (semicolon >= 0 && semicolon < i))
			{
				return semicolon < 0 ? s.Length : semicolon;
			}
			i++;
			while (i < s.Length && Char.IsWhiteSpace(s[i]))
			{
				i++;
			}
			if (i < s.Length && (s[i] == '\'' || s[i] == '"'))
			{
				char quote = s[i];
				for (i++; i < s.Length; i++)
				{
					if (s[i] != quote)
						continue;
					if (i + 1 < s.Length && s[i + 1] == quote)
						i++;
					else
						break;
				}
			}
			int end = s.IndexOf(';', Math.Min(i, s.Length));
			return end < 0 ? s.Length : end;
		}
	}
}
