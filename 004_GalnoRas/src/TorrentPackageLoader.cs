/*
 * Loads torrent metadata from a stream. It returns a TorrentRootPackage over the reader when the
 * reader accepts the file as a valid torrent, and null otherwise.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Peer2Peer;
using GalnoRas.Metadata.Options;

internal sealed class TorrentPackageLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Torrent;
    }

    protected override RootMetadataPackage LoadPackage(System.IO.Stream stream, LoadOptions loadOptions)
    {
        TorrentMetadataReader reader = new TorrentMetadataReader(stream);
        if (reader.IsValidTorrentFile())
        {
            return new TorrentRootPackage(reader);
        }

        return null;
    }
}
