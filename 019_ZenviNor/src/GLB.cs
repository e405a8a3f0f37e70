using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.GLB;

/// <summary>
/// class to write GLB
/// </summary>
internal sealed class GlbArchiveWriter : IDisposable
{
	private ArchiveWriter3 archive;

	/// <summary>
	/// GlbArchiveWriter constructor
	/// </summary>
	/// <param name="filePath">path to file in str</param>
	/// <param name="encoding">encoding for glb content</param>
	public GlbArchiveWriter(string filePath, Encoding encoding = null)
	{
		archive = encoding == null ? new ArchiveWriter3(filePath) : new ArchiveWriter3(filePath, encoding);
	}

	/// <summary>
	/// GlbArchiveWriter constructor
	/// </summary>
	/// <param name="stream">stream for the writer</param>
	/// <param name="encoding">encoding for glb content</param>
	public GlbArchiveWriter(System.IO.Stream stream, Encoding encoding = null)
	{
		archive = encoding == null ? new ArchiveWriter3(stream) : new ArchiveWriter3(stream, encoding);
	}

	/// <summary>
	/// zip the files to final archive
	/// </summary>
	/// <param name="outputStream">output stream for zip archival</param>
	/// <param name="binaryStream">first content stream</param>
	/// <param name="jsonStream">second content stream</param>
	/// <param name="files">list of named streams</param>
	/// <param name="name">name of the file</param>
	public static void WriteEntries(Stream outputStream, Stream binaryStream, Stream jsonStream, IEnumerable<Payload> files, string name)
	{
		// The archive is built in memory first and copied to the output only after Finish, so the
		// output gets a complete archive or nothing from this call.
		using (var stream = new System.IO.MemoryStream())
		{
			using (var zipArchive = new ArchiveWriter3(stream))
			{
				binaryStream.Seek(0,SeekOrigin.Begin);
				// Each stream is rewound before use because the caller may have left it positioned
				// at its end after writing.
				zipArchive.CreateFile(name + ResourceStrings2.GetString(-923351789),string.Empty,binaryStream).SetLastTimeWrite(new System.DateTime(2024, 1, 1));
				
				jsonStream.Seek(0,SeekOrigin.Begin);
				zipArchive.CreateFile(name + ResourceStrings2.GetString(-923351321),string.Empty,jsonStream).SetLastTimeWrite(new System.DateTime(2024, 1, 1));
				
				// Extra files keep the order of the enumeration and are stored under their own
				// names without the base name prefix.
				foreach (var node in files)
				{
					node.Stream.Seek(0,SeekOrigin.Begin);
					zipArchive.CreateFile(node.Name, string.Empty, node.Stream).SetLastTimeWrite(new System.DateTime(2024, 1, 1));
				}

				zipArchive.Finish();
			}

			stream.Seek(0, SeekOrigin.Begin);
			stream.CopyTo(outputStream);
		}
	}

	/// <summary>
	/// Dispose the object
	/// </summary>
	public void Dispose()
	{
		// Interlocked.Exchange clears the field before disposing, so repeated or concurrent
		// Dispose calls dispose the archive at most once.
		System.Threading.Interlocked.Exchange(ref archive, null)?.Dispose();
	}

	/// <summary>
	/// Write the gltf to give glb file
	/// </summary>
	/// <param name="path">path for the glb file</param>
	/// <param name="glbData">glb data to be written</param>
	/// <param name="writeSettings">write settings for glb</param>
	public void SaveGlb(string path, GlbData glbData, WriteSettings writeSettings)
	{
		ArgumentGuard.ThrowIfNullOrEmpty(path, ResourceStrings2.GetString(-923351719), string.Empty);
		ArgumentGuard.ThrowIfNull(glbData, ResourceStrings2.GetString(-923305419));
		var name = System.IO.Path.GetFileNameWithoutExtension(path);
		// The extension decides between the entry-based path and the plain write path; the
		// comparison ignores case.
		var zipFile = path.EndsWith(ResourceStrings2.GetString(-923337551), StringComparison.OrdinalIgnoreCase);
		var zip = ZipArchiveFile.Create(new ChunkHandler(WriteFile));

		if (zipFile)
		{
			zip.BeginEntries();
		}
		else
		{
			zip.BeginWrite();
		}

		// Settings are applied after the begin call and before the end call, which is where the
		// writer reads them.
		writeSettings?.CopyTo(zip);
		if (zipFile)
		{
			zip.EndEntries(name, glbData);
		}
		else
		{
			zip.EndWrite(name, glbData);
		}
	}

	/// <summary>
	/// Receives each chunk produced by the writer and stores it as a separate file in this
	/// instance's archive.
	/// </summary>
	private void WriteFile(string filename, ArraySegment<byte> buffer)
	{
		this.archive.CreateFile(filename, string.Empty, buffer.AsStream());
	}
}

/// <summary>
/// A node paired with its transform
/// </summary>
internal struct NodeTransform2
{
	internal Node Target;
	internal System.Numerics.Matrix4x4 Transform;

	internal NodeTransform2(Node node, System.Numerics.Matrix4x4 transform)
	{
		Target = node;
		Transform = transform;
	}
}
