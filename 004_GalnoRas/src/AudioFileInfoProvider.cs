/*
 * Reports format version 1, stores OutputResult in output during Prepare, and builds
 * AudioDocumentInfo from the detected file type and length.
 */
using System.IO;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Contracts;

internal sealed class AudioFileInfoProvider : ArchiveDocumentBase<Stream>
{
	public override int FormatVersion()
	{
		return 1;
	}

	public override void Prepare()
	{
		output = OutputResult();
	}

	public override IDocumentInfo GetDocumentInfo()
	{
		FileType fileType = GetFileType();
		return new AudioDocumentInfo(fileType, GetLength());
	}
}
