using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Peer2Peer
{
    /// <summary>
    /// Represents metadata of a BitTorrent file.
    /// </summary>
    /// <seealso cref="GalnoRas.Metadata.Common.CustomPackage" />
    [ComVisible(false)]
    public sealed class TorrentPackage : CustomPackage
    {
        /// <summary>
        /// The shared-file array is stored only here. SharedFiles has no setter, and
        /// SetSharedFilePackage is called from nowhere else.
        /// </summary>
        internal TorrentPackage(TorrentSharedFilePackage[] sharedFilePackage) : base(MetadataType.Torrent)
        {
            SetSharedFilePackage(sharedFilePackage);
        }

        /// <summary>
        /// Gets or sets the announce URL of the tracker.
        /// </summary>
        /// <value>
        /// Announce URL.
        /// </value>
        public string Announce { get { return GetValue(TorrentKeys.Announce.GetName()).ToClass<string>(); } set { SetValue(TorrentKeys.Announce.GetName(), value); } }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get { return GetValue(TorrentKeys.Comment.GetName()).ToClass<string>(); } set { SetValue(TorrentKeys.Comment.GetName(), value); } }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>
        /// The creation date.
        /// </value>
        public DateTime? CreationDate { get { return GetValue(TorrentKeys.CreationDate.GetName()).ToStruct<DateTime>(); } set { SetValue(TorrentKeys.CreationDate.GetName(), value); } }

        /// <summary>
        /// Gets or sets information created the torrent.
        /// </summary>
        /// <value>
        /// The created by.
        /// </value>
        public string CreatedBy { get { return GetValue(TorrentKeys.CreatedBy.GetName()).ToClass<string>(); } set { SetValue(TorrentKeys.CreatedBy.GetName(), value); } }

        /// <summary>
        /// Gets the information about shared files.
        /// </summary>
        /// <value>
        /// Information about shared files.
        /// </value>
        public TorrentSharedFilePackage[] SharedFiles { get { return GetValue(TorrentKeys.Files.GetName()).ToArray<TorrentSharedFilePackage>(); } }

        private void SetSharedFilePackage(TorrentSharedFilePackage[] value)
        {
            SetValue(TorrentKeys.Files.GetName(), value);
        }

        /// <summary>
        /// Gets the number of bytes in each piece the file.
        /// </summary>
        /// <value>
        /// The number of bytes in each piece.
        /// </value>
        public long PieceLength { get { return GetValue(TorrentKeys.PieceLength.GetName()).ToStruct<long>(0L); } }

        /// <summary>
        /// The PieceLength getter returns 0 when nothing was set.
        /// </summary>
        internal void SetPieceLength(long value)
        {
            SetValue(TorrentKeys.PieceLength.GetName(), value);
        }

        /// <summary>
        /// Gets the SHA-1 hashes of each piece.
        /// </summary>
        /// <value>
        /// SHA-1 hashes of each piece.
        /// </value>
        public byte[] Pieces { get { return GetValue(TorrentKeys.Pieces.GetName()).ToArray<byte>(); } }

        /// <summary>
        /// In BitTorrent this is the concatenation of 20-byte SHA-1 hashes, one per piece. For
        /// example, 200 bytes hold 10 piece hashes.
        /// </summary>
        internal void SetPieces(byte[] value)
        {
            SetValue(TorrentKeys.Pieces.GetName(), value);
        }

        /// <summary>
        /// Announce is limited to AddOrUpdate, while Comment, CreationDate and CreatedBy get Full
        /// access. Keys come from TorrentKeys, so they stay in step with the getters and setters.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(TorrentKeys.Announce.GetName(), MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Link);
            yield return new PropertyDescriptor(TorrentKeys.Comment.GetName(), MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Comment);
            yield return new PropertyDescriptor(TorrentKeys.CreationDate.GetName(), MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Created);
            yield return new PropertyDescriptor(TorrentKeys.CreatedBy.GetName(), MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Tool.Software, Tags.Tool.SoftwareVersion);
            // PieceLength, Pieces and Files are declared with tags only, leaving their type and
            // access level to this constructor overload.
            yield return new PropertyDescriptor(TorrentKeys.PieceLength.GetName(), Tags.PropertyType.Measure);
            yield return new PropertyDescriptor(TorrentKeys.Pieces.GetName(), Tags.PropertyType.Hash);
            yield return new PropertyDescriptor(TorrentKeys.Files.GetName(), Tags.Content.TableOfContents);
        }
    }
}
