/*
 * Tests exercise the ZipArchive helpers and EnumerableAdapter against archives that
 * System.IO.Compression both writes and reads back, so each result is checked by a second,
 * independent zip implementation. xUnit builds one instance per test, so every test gets its own
 * temp directory, and Dispose removes it. Entry contents are derived from entry names through
 * Content, which lets AssertEntries recompute the expected bytes for any name without storing
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IBM.Data.Tools.Archive;
using Xunit;
using Sys = System.IO.Compression;

namespace IBM.Data.Tools.Tests
{
	public class ZipArchiveTests : IDisposable
	{
		/// <summary>
		/// The GUID in "N" format (32 hex digits, no hyphens) keeps directories from parallel or
		/// repeated runs apart.
		/// </summary>
		private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ziptest-" + Guid.NewGuid().ToString("N"))).FullName;
		// Larger than ZipArchive.CopyStream's buffer, so copies take several reads.
		private static readonly byte[] Big = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();

		/// <summary>
		/// The recursive delete removes the source archives, rewritten archives and extracted trees
		/// the test left behind.
		/// </summary>
		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		private string P(string name)
		{
			return Path.Combine(dir, name);
		}

		// Written by System.IO.Compression, i.e. made elsewhere than the J# replacement.
		private string MakeZip(string name, params string[] entries)
		{
			// A name ending in "/" becomes a directory entry with no data, and any other name gets
			// Content(name). Disposing the archive writes the central directory and closes the
			// file stream.
			using (Sys.ZipArchive z = new Sys.ZipArchive(File.Create(P(name)), Sys.ZipArchiveMode.Create))
				foreach (string e in entries)
					using (Stream s = z.CreateEntry(e).Open())
						if (!e.EndsWith("/"))
							s.Write(Content(e), 0, Content(e).Length);
			return P(name);
		}

		private static byte[] Content(string entry)
		{
			// Any name containing "big", such as "sub/deep/big.bin", gets the 20000-byte array,
			// while "a.txt" gets the UTF-8 bytes of "data of a.txt".
			return entry.Contains("big") ? Big : System.Text.Encoding.UTF8.GetBytes("data of " + entry);
		}

		private static Dictionary<string, byte[]> ReadZip(string path)
		{
			using (Sys.ZipArchive z = new Sys.ZipArchive(File.OpenRead(path), Sys.ZipArchiveMode.Read))
				return z.Entries.ToDictionary(e => e.FullName, e =>
				{
					using (Stream s = e.Open())
					using (MemoryStream m = new MemoryStream())
					{
						s.CopyTo(m);
						return m.ToArray();
					}
				});
		}

		private static void AssertEntries(string path, params string[] names)
		{
			Dictionary<string, byte[]> read = ReadZip(path);
			// Sorting both sides ignores entry order, yet a missing or extra entry still fails.
			// Directory entries are checked by name only.
			Assert.Equal(names.OrderBy(n => n), read.Keys.OrderBy(n => n));
			foreach (string n in names.Where(n => !n.EndsWith("/")))
				Assert.Equal(Content(n), read[n]);
		}

		[Fact]
		public void CreateArchive_WritesEmptyZip()
		{
			ZipArchive.CreateArchive(P("new.zip")).close();
			Assert.Empty(ReadZip(P("new.zip")));
		}

		[Fact]
		public void AddFiles_KeepsFilteredEntriesAndAddsFilesWithoutPrefix()
		{
			string zip = MakeZip("a.zip", "keep.txt", "drop.txt");
			Directory.CreateDirectory(P("src/sub"));
			File.WriteAllBytes(P("src/sub/big.bin"), Big);
			string old = ZipArchive.PathPrefixToStrip;
			// The prefix is static and shared, so it is restored in finally. With the temp
			// directory stripped, the added file is stored under the relative name
			// src/sub/big.bin, written with the platform separator.
			ZipArchive.PathPrefixToStrip = dir + Path.DirectorySeparatorChar;
			try
			{
				// The filter drops only drop.txt. Because the test then reads the same path, the
				// rewritten archive is expected to replace the original file.
				ZipArchive.AddFiles(new java.util.zip.ZipFile(zip), e => e.getName() != "drop.txt", new[] { P("src/sub/big.bin") }).close();
			}
			finally
			{
				ZipArchive.PathPrefixToStrip = old;
			}
			AssertEntries(zip, "keep.txt", "src/sub/big.bin".Replace('/', Path.DirectorySeparatorChar));

			// A kept entry deflated by another tool at its fastest level (503 bytes, 422 here) is
			// written anew, not with its old compressed size.
			File.WriteAllBytes(P("fast.zip"), Convert.FromBase64String(
				"UEsDBBQAAAAIAP20jV041BdZ9wEAACBOAAAHAAAAYmlnLmJpbu2cd19IYRiGS6GBhAZpEIpSipRoyEzS0kBKVEYiJFJpILNB" +
				"UVTayWjaUaRlVcpM2TvKirb6Gv64PsL5nXPe93nu+7pvgf6DpEYqT9DSM5prvnjZyrVe23buORR1Ijkz51Jh6b3autefmv90" +
				"CYlJyiqOmzhluomppb2T2/otO4L3RRxLSDubf/VmRdXjhneNP9t6+g0cJjd6/CRdwzkLbZa6rNnoE7D74JHjSaeyL14vuVvz" +
				"7NXHppbOPqKDZRTGqk/Wnznfwm65q8dm36C94UfjU8/kXblRXvmo/u2XH63/+g4YOmKUquZUg9lm1ktWrN6w1X/XgcOxiRlZ" +
				"F67duvPg6csP3353CIpISMuPUdOeZjxvka3jqnWbtgeGhkXHpZzOvVxUdv/h8zefv//tFhYfMlxJRUNnxqwFVg7O7p7efiH7" +
				"I2NOpp87X1B8u/rJi/dff7UL8Py8f75//n/OP85/7j/uf+Yf5j/mX+Z/9h/2P/Zf9n/0D/Qf9C/0P/RP9F/0b/R//A/8H/wv" +
				"/D/8T/xf/G/8f/gH+A/4F/gf+Cf4L/g3+D/4R/hP+Ff4X/hn+G/4d/h/8g/kP8i/kP8h/0T+i/wb+T/yj+Q/yb+S/yX/TP6b" +
				"/Dv5f/oP6H+g/4L+D/pP6H+h/4b+H/qP6H+i/4r+r/+k/6wXUEsBAhQDFAAAAAgA/bSNXTjUF1n3AQAAIE4AAAcAAAAAAAAA" +
				"AAAAAIABAAAAAGJpZy5iaW5QSwUGAAAAAAEAAQA1AAAAHAIAAAAA"));
			// With a null filter and no files, the single existing entry is expected to survive
			// unchanged.
			ZipArchive.AddFiles(new java.util.zip.ZipFile(P("fast.zip")), null, null).close();
			AssertEntries(P("fast.zip"), "big.bin");
		}

		[Fact]
		public void ExtractEntries_WritesFilteredEntriesUnderDestination()
		{
			// The directory entry "sub/" is included, so extraction must handle an entry with no
			// data as well as a nested file whose folder has to exist.
			java.util.zip.ZipFile zip = new java.util.zip.ZipFile(MakeZip("a.zip", "a.txt", "sub/", "sub/deep/big.bin", "skip.txt"));
			ZipArchive.ExtractEntries(zip, P("out"), e => e.getName() != "skip.txt");
			zip.close();
			Assert.Equal(Content("a.txt"), File.ReadAllBytes(P("out/a.txt")));
			Assert.Equal(Big, File.ReadAllBytes(P("out/sub/deep/big.bin")));
			Assert.False(File.Exists(P("out/skip.txt")));
		}

		[Fact]
		public void ExtractEntries_RefusesEntryOutsideDestination()
		{
			java.util.zip.ZipFile zip = new java.util.zip.ZipFile(MakeZip("a.zip", "../out2/evil.txt"));
			// The entry name climbs out of the destination through "..". An IOException is
			// expected, and the check below confirms no file was written beside it.
			Assert.Throws<IOException>(() => ZipArchive.ExtractEntries(zip, P("out"), null));
			zip.close();
			Assert.False(File.Exists(P("out2/evil.txt")));
		}

		[Fact]
		public void CopyEntries_CopiesAllOrFilteredEntriesIntoAnotherArchive()
		{
			java.util.zip.ZipFile zip = new java.util.zip.ZipFile(MakeZip("a.zip", "a.txt", "dir/", "dir/big.bin"));
			java.util.zip.ZipOutputStream all = new java.util.zip.ZipOutputStream(new java.io.FileOutputStream(P("all.zip")));
			ZipArchive.CopyEntries(zip, all);
			all.close();
			java.util.zip.ZipOutputStream some = new java.util.zip.ZipOutputStream(new java.io.FileOutputStream(P("some.zip")));
			// "dir/" itself passes the StartsWith filter, so the directory entry is copied along
			// with its file.
			ZipArchive.CopyEntriesFiltered(zip, some, e => e.getName().StartsWith("dir/"));
			some.close();
			zip.close();
			AssertEntries(P("all.zip"), "a.txt", "dir/", "dir/big.bin");
			AssertEntries(P("some.zip"), "dir/", "dir/big.bin");
		}

		[Fact]
		public void EnumerableAdapter_EnumeratesEntriesWithForeach()
		{
			java.util.zip.ZipFile zip = new java.util.zip.ZipFile(MakeZip("a.zip", "x.txt", "y/z.txt"));
			List<string> names = new List<string>();
			foreach (java.util.zip.ZipEntry e in new EnumerableAdapter(zip.entries))
				names.Add(e.getName());
			zip.close();
			// Asserting an ordered list checks that the adapter yields entries in the order
			// MakeZip wrote them.
			Assert.Equal(new[] { "x.txt", "y/z.txt" }, names);
		}
	}
}
