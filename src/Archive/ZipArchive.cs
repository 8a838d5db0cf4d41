/*
 * Extracts, creates and rebuilds zip archives with java.util.zip types, moving bytes through
 * CopyStream in 8192-byte chunks. A ZipEntryCallback filter admits an entry when it returns true,
 * and a null filter admits all of them. ExtractEntries resolves each entry's target through
 * GetEntryDestinationPath, which throws for names that land outside the destination. AddFiles
 * writes the kept entries and then the new files into a temp archive, using names with the root
 * and the static PathPrefixToStrip removed. It then closes the passed ZipFile, overwrites its file
 * and returns a newly opened ZipFile that callers must use from then on.
 */
using System;
using System.Collections;
using System.IO;

namespace IBM.Data.Tools.Archive
{
	public class ZipArchive
	{
		static ZipArchive()
		{
			PathPrefixToStrip = "";
		}

		/// <summary>
		/// Loops until read returns zero or a negative end-of-stream value. Neither stream is
		/// closed here, so both stay owned by the caller.
		/// </summary>
		public static void CopyStream(java.io.InputStream input, java.io.OutputStream output)
		{
			sbyte[] buffer = new sbyte[8192];
			int read;

			while ((read = input.read(buffer, 0, buffer.Length)) > 0)
			{
				output.write(buffer, 0, read);
			}
		}

		public static void ExtractEntries(java.util.zip.ZipFile zipFile, string destinationDirectory, ZipEntryCallback filter)
		{
			// The enumerator is disposed in the finally block only when it implements IDisposable.
			IEnumerator entries = new EnumerableAdapter(new EnumerationSupplier(zipFile.entries)).GetEnumerator();
			try
			{
				while (entries.MoveNext())
				{
					java.util.zip.ZipEntry entry = (java.util.zip.ZipEntry)entries.Current;
					// Directory entries are skipped; the folders they name are still created from
					// file paths by CreateDirectory below.
					if (entry.isDirectory())
						continue;
					if (filter != null && !filter(entry))
						continue;

					java.io.InputStream input = zipFile.getInputStream(entry);
					try
					{
						string filePath = GetEntryDestinationPath(destinationDirectory, entry.getName());
						string fileDestinationDirectory = Path.GetDirectoryName(filePath);
						// CreateDirectory does nothing when the folder already exists.
						Directory.CreateDirectory(fileDestinationDirectory);

						java.io.FileOutputStream fileOutputStream = new java.io.FileOutputStream(filePath);
						try
						{
							CopyStream(input, fileOutputStream);
						}
						finally
						{
							// A failure while closing is swallowed so the input stream below is
							// still closed; a failure during the copy itself still propagates.
							try
							{
								fileOutputStream.close();
							}
							catch
							{
							}
						}
					}
					finally
					{
						try
						{
							input.close();
						}
						catch
						{
						}
					}
				}
			}
			finally
			{
				IDisposable disposable = entries as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		private static string GetEntryDestinationPath(string destinationDirectory, string entryName)
		{
			// An empty destination means the current directory. The trailing separator makes the
			// prefix check match whole folders only. For example, with base "C:\out\" the entry
			// "..\x.txt" resolves to "C:\x.txt", which fails the check and throws; without the
			// separator, "C:\output\x" would wrongly pass as well.
			string basePath = Path.GetFullPath(destinationDirectory.Length == 0 ? "." : destinationDirectory);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
			if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
				throw new IOException("Archive entry is outside the destination directory: " + entryName);
			return fullPath;
		}

		public static java.util.zip.ZipFile CreateArchive(string archivePath)
		{
			// Writing and closing an empty ZipOutputStream leaves an archive with no entries at
			// the path, which is then opened.
			new java.util.zip.ZipOutputStream(new java.io.FileOutputStream(archivePath)).close();
			return new java.util.zip.ZipFile(archivePath);
		}

		public static java.util.zip.ZipFile AddFiles(java.util.zip.ZipFile zipFile, ZipEntryCallback filter, string[] files)
		{
			// The name is read before zipFile is closed below, because the rebuilt archive is
			// written back to this path.
			string name = zipFile.getName();
			string tempFileName = Path.GetTempFileName();

			try
			{
				java.util.zip.ZipOutputStream zos = new java.util.zip.ZipOutputStream(new java.io.FileOutputStream(tempFileName));
				try
				{
					// Kept entries are written first and the new files follow them.
					CopyEntriesFiltered(zipFile, zos, filter);

					if (files != null)
					{
						for (int i = 0; i < files.Length; i++)
						{
							string file = files[i];
							// Removes the root, e.g. "C:\data\a.txt" becomes "data\a.txt"; with
							// PathPrefixToStrip "C:\data\" the prefix becomes "data\" and the
							// entry name ends as "a.txt".
							string fileEntryName = file.Remove(0, Path.GetPathRoot(file).Length);
							string prefix = Path.IsPathRooted(PathPrefixToStrip) ? PathPrefixToStrip.Remove(0, Path.GetPathRoot(PathPrefixToStrip).Length) : PathPrefixToStrip;
							// Only a leading prefix is removed; the same text deeper in the path stays.
							string entryName = prefix.Length > 0 && fileEntryName.StartsWith(prefix) ? fileEntryName.Substring(prefix.Length) : fileEntryName;

							java.util.zip.ZipEntry zze = new java.util.zip.ZipEntry(entryName);
							// DEFLATED lets the stream work out size and CRC itself, so they need
							// not be set beforehand.
							zze.setMethod(java.util.zip.ZipEntry.DEFLATED);
							zos.putNextEntry(zze);

							try
							{
								java.io.FileInputStream fis = new java.io.FileInputStream(file);
								try
								{
									CopyStream(fis, zos);
								}
								finally
								{
									fis.close();
								}
							}
							finally
							{
								// closeEntry runs even when opening or copying the file fails, so
								// the entry is always ended before the stream is closed.
								zos.closeEntry();
							}
						}
					}
				}
				finally
				{
					zos.close();
				}

				// The original must be closed before its file is overwritten; after this the
				// passed zipFile can no longer be used.
				zipFile.close();
				File.Copy(tempFileName, name, true);
			}
			finally
			{
				// The temp file is removed whether the rebuild succeeded or failed.
				File.Delete(tempFileName);
			}

			return new java.util.zip.ZipFile(name);
		}

		public static void CopyEntries(java.util.zip.ZipFile zipFile, java.util.zip.ZipOutputStream output)
		{
			// Passing a null filter copies every entry.
			CopyEntriesFiltered(zipFile, output, null);
		}

		public static void CopyEntriesFiltered(java.util.zip.ZipFile zipfile, java.util.zip.ZipOutputStream zos, ZipEntryCallback filter)
		{
			IEnumerator entries = new EnumerableAdapter(new EnumerationSupplier(zipfile.entries)).GetEnumerator();
			try
			{
				while (entries.MoveNext())
				{
					java.util.zip.ZipEntry entry = (java.util.zip.ZipEntry)entries.Current;
					// Unlike ExtractEntries, directory entries are not skipped here.
					if (filter != null && !filter(entry))
						continue;

					java.io.InputStream input = zipfile.getInputStream(entry);
					try
					{
						// The original entry object is reused, so its name and method carry over
						// unchanged; its compressed size is cleared, since recompressing may give
						// another size.
						entry.setCompressedSize(-1);
						zos.putNextEntry(entry);
						try
						{
							CopyStream(input, zos);
						}
						finally
						{
							zos.closeEntry();
						}
					}
					finally
					{
						input.close();
					}
				}
			}
			finally
			{
				IDisposable disposable = entries as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		/// <summary>
		/// A static setting shared by every AddFiles call; the static constructor makes it empty,
		/// which strips nothing.
		/// </summary>
		public static string PathPrefixToStrip;
	}
}
