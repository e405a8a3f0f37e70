/*
 * Wraps one stream, either given or created from a path; both getters return it, and CreateWriter
 * layers a StreamWriter over it.
 */
using System.IO;
using System.Text;

[MetadataAttribute("Manual porting by design.")]
internal sealed class StreamWrapper
{
	private readonly Stream stream;

	internal StreamWrapper(Stream stream)
	{
		this.stream = stream;
	}

	internal StreamWrapper(string path, bool readWrite)
	{
		// FileMode.Create truncates an existing file, readWrite false opens it write-only, and
		// FileShare.None blocks other opens meanwhile.
		stream = File.Open(path, FileMode.Create, (!readWrite) ? FileAccess.Write : (FileAccess.ReadWrite), FileShare.None);
	}

	internal StreamWriter CreateWriter(Encoding encoding)
	{
		return new StreamWriter(stream, encoding);
	}

	internal Stream GetStream()
	{
		return stream;
	}

	internal Stream GetBaseStream()
	{
		return stream;
	}
}
