// Stands in for the J# runtime (vjslib): only the java.util, java.io and java.util.zip classes and
// members that src/Archive/ZipArchive.cs calls, in J#'s shapes (sbyte[] buffers, read returning -1
// at the end of a stream). The zip work is handed to System.IO.Compression, so archives written
// here are ordinary deflate zips and any zip is read here.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace java.util
{
	public interface Enumeration
	{
		bool hasMoreElements();
		object nextElement();
	}
}

namespace java.io
{
	public abstract class InputStream
	{
		private readonly Stream stream;

		internal InputStream(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>Reads up to len bytes into b at off; -1 at the end of the stream.</summary>
		public virtual int read(sbyte[] b, int off, int len)
		{
			if (len == 0)
				return 0;
			int n = stream.Read((byte[])(Array)b, off, len);
			return n == 0 ? -1 : n;
		}

		public virtual void close()
		{
			stream.Dispose();
		}
	}

	public abstract class OutputStream
	{
		public abstract void write(sbyte[] b, int off, int len);

		public abstract void close();
	}

	public class FileInputStream : InputStream
	{
		public FileInputStream(string name) : base(new FileStream(name, FileMode.Open, FileAccess.Read))
		{
		}
	}

	public class FileOutputStream : OutputStream
	{
		private readonly Stream stream;

		public FileOutputStream(string name)
		{
			stream = new FileStream(name, FileMode.Create, FileAccess.Write);
		}

		public override void write(sbyte[] b, int off, int len)
		{
			stream.Write((byte[])(Array)b, off, len);
		}

		public override void close()
		{
			stream.Dispose();
		}
	}
}

namespace java.util.zip
{
	public class ZipEntry
	{
		public const int DEFLATED = 8;

		private readonly string name;
		// Carried over when an entry read from one archive is written to another.
		internal DateTimeOffset time = DateTimeOffset.Now;
		// Known for an entry read from an archive; -1 when unknown. A known size is checked
		// against the data written for the entry.
		internal long compressedSize = -1;

		public ZipEntry(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			this.name = name;
		}

		public string getName()
		{
			return name;
		}

		public bool isDirectory()
		{
			return name.EndsWith("/");
		}

		public void setCompressedSize(long csize)
		{
			compressedSize = csize;
		}

		/// <summary>Entries are always written deflated, the only method offered here.</summary>
		public void setMethod(int method)
		{
			if (method != DEFLATED)
				throw new ArgumentException("invalid compression method");
		}
	}

	public class ZipException : IOException
	{
		public ZipException(string message) : base(message)
		{
		}
	}

	public class ZipFile
	{
		private readonly string name;
		private readonly ZipArchive archive;

		public ZipFile(string name)
		{
			this.name = name;
			archive = new ZipArchive(new FileStream(name, FileMode.Open, FileAccess.Read), ZipArchiveMode.Read);
		}

		public string getName()
		{
			return name;
		}

		public java.util.Enumeration entries()
		{
			List<ZipEntry> list = new List<ZipEntry>();
			foreach (ZipArchiveEntry e in archive.Entries)
				list.Add(new ZipEntry(e.FullName) { time = e.LastWriteTime, compressedSize = e.CompressedLength });
			return new ListEnumeration(list);
		}

		/// <summary>The entry is looked up by name; null when this archive has none of that name.</summary>
		public java.io.InputStream getInputStream(ZipEntry entry)
		{
			ZipArchiveEntry e = archive.GetEntry(entry.getName());
			return e == null ? null : new EntryInputStream(e.Open());
		}

		public void close()
		{
			archive.Dispose();
		}

		private class EntryInputStream : java.io.InputStream
		{
			public EntryInputStream(Stream stream) : base(stream)
			{
			}
		}

		private class ListEnumeration : java.util.Enumeration
		{
			private readonly List<ZipEntry> list;
			private int next;

			public ListEnumeration(List<ZipEntry> list)
			{
				this.list = list;
			}

			public bool hasMoreElements()
			{
				return next < list.Count;
			}

			public object nextElement()
			{
				if (next >= list.Count)
					throw new InvalidOperationException("no more elements");
				return list[next++];
			}
		}
	}

	public class ZipOutputStream : java.io.OutputStream
	{
		private readonly java.io.OutputStream output;
		private readonly ZipArchive archive;
		private ZipEntry entry;
		// The current entry's data, written to the archive when the entry is closed.
		private MemoryStream entryData;

		public ZipOutputStream(java.io.OutputStream output)
		{
			this.output = output;
			archive = new ZipArchive(new OutputStreamAdapter(output), ZipArchiveMode.Create, true);
		}

		public void putNextEntry(ZipEntry entry)
		{
			closeEntry();
			this.entry = entry;
			entryData = new MemoryStream();
		}

		public override void write(sbyte[] b, int off, int len)
		{
			if (entryData == null)
				throw new IOException("no current ZIP entry");
			entryData.Write((byte[])(Array)b, off, len);
		}

		/// <summary>Writes the current entry; a ZipException when its known compressed size differs
		/// from that of the data written.</summary>
		public void closeEntry()
		{
			if (entryData == null)
				return;
			byte[] data = entryData.ToArray();
			entryData = null;
			if (entry.compressedSize >= 0)
			{
				MemoryStream compressed = new MemoryStream();
				using (DeflateStream deflate = new DeflateStream(compressed, CompressionLevel.Optimal))
					deflate.Write(data, 0, data.Length);
				long csize = compressed.ToArray().Length;
				if (csize != entry.compressedSize)
					throw new ZipException("invalid entry compressed size (expected " + entry.compressedSize + " but got " + csize + " bytes)");
			}
			ZipArchiveEntry e = archive.CreateEntry(entry.getName(), CompressionLevel.Optimal);
			e.LastWriteTime = entry.time;
			using (Stream stream = e.Open())
				stream.Write(data, 0, data.Length);
		}

		/// <summary>Finishes the archive (its central directory) and closes the underlying stream.</summary>
		public override void close()
		{
			try
			{
				closeEntry();
				archive.Dispose();
			}
			finally
			{
				output.close();
			}
		}

		/// <summary>A write-only System.IO.Stream over a java.io.OutputStream.</summary>
		private class OutputStreamAdapter : Stream
		{
			private readonly java.io.OutputStream output;

			public OutputStreamAdapter(java.io.OutputStream output)
			{
				this.output = output;
			}

			public override bool CanRead { get { return false; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return true; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

			public override void Write(byte[] buffer, int offset, int count)
			{
				output.write((sbyte[])(Array)buffer, offset, count);
			}

			public override void Flush()
			{
			}

			public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
		}
	}
}
