/*
 * Resolves a stream's file type, first from a FileStream's name extension and otherwise by
 * DetectFormat.
 */
using System.IO;
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;


internal sealed class StreamFileTypeResolver : FileTypeDetector9
{
	public override FileType __nedf27dec2a94d30741d30d1e(Stream stream, ILoadOptions options)
	{
		FileStream fileStream = stream as FileStream;
		if (fileStream != null)
		{
			FileType fileType = FileType.FromExtension(Path.GetExtension(fileStream.Name));
			// An unrecognized extension falls through to DetectFormat, as does any stream that is
			// not a FileStream.
			if (fileType != FileType.Unknown)
			{
				return fileType;
			}
		}
		return DetectFormat(stream, options);
	}
}
