using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;
using GalnoRas.Metadata.Options;

/// <summary>
/// MP3 file reader
/// </summary>
internal sealed class Mp3MetadataHandler : MetadataPackageLoader
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override FileFormat GetFileFormat(  ) {
		return FileFormat.Mp3;
	}

///  Creates MetadataPackage instance from stream.
///  
///  <param name="stream">
///  input stream
///  </param>
///  <returns>
///  Returns root metadata package
///  </returns>
	protected override RootMetadataPackage LoadPackage( Stream stream, LoadOptions loadOptions )
	{
		Id3v2Reader reader = new Id3v2Reader( stream );
		MpegFrameScanner c = new MpegFrameScanner( stream );
		// Either an ID3v2 tag or an MPEG audio frame is enough, so tagless audio and tag-only
		// files are both accepted. Null means the stream was not recognised.
		if ( reader.GetHasId3() || c.MpegAudio() != null ) {
			return new MP3RootPackage( stream );
		}
		return null;
	}
}
