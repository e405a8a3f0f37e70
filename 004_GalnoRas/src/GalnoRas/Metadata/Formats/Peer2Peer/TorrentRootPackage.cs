/*
 * Presents torrent metadata as a root package. The constructor registers a factory for the
 * "Torrent" property that asks the shared reader for a TorrentPackage, and the TorrentPackage
 * property fetches that value. On save, the same reader writes the package back to the stream, but
 * only when one exists and reports pending changes.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Peer2Peer
{
	[ComVisible(false)]
	public class TorrentRootPackage : RootMetadataPackage
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TorrentMetadataReader reader;
		internal TorrentRootPackage(TorrentMetadataReader reader)
			: base(reader)
		{
			this.reader = reader;
			AddPropertyFactory("Torrent", () => ReadPackage(), true);
		}

		public TorrentPackage TorrentPackage => GetValue("Torrent").ToClass<TorrentPackage>();

		[SpecialName]
		internal override bool SupportsSanitize()
		{
			return false;
		}

		/// <summary>
		/// Leaves the stream untouched when there is no torrent package or nothing in it has
		/// changed.
		/// </summary>
		internal override void __nd156cc49990b6367a319eddb(Stream stream)
		{
			if (TorrentPackage != null && TorrentPackage.HasPendingChanges())
			{
				reader.WriteTorrentPackage(TorrentPackage, stream);
			}
		}

		internal override FileTypePackage GetFileTypePackage()
		{
			return new FileTypePackage(FileFormat.Torrent, "application/x-bittorrent", GetFileExtension());
		}

		private TorrentPackage ReadPackage()
		{
			TorrentPackage result = reader.ReadTorrentPackage();
			return result;
		}
	}
}
