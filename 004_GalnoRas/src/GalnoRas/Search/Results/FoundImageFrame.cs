/*
 * Describes one image frame matched by an image search: the document it belongs to, the index of
 * the searched image, the frame's index, the query hash and the number of hash differences.
 * WriteTo writes it to a stream, and the Stream constructor rebuilds it by reading the same five
 * values in the same order. ImageSearchResult uses both of these to store and restore its list of
 * frames.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
	/// <summary>
	/// Found image frame information class.
	/// </summary>
	[ComVisible(false)]
	public class FoundImageFrame
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DocumentInfo _documentInfo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int _imageIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int _frameIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ulong _queryHash;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int _hashDifferences;

        internal FoundImageFrame(
            DocumentInfo documentInfo, int imageIndex, int frameIndex, ulong queryHash, int hashDifferences)
		{
			_documentInfo = documentInfo;
			_imageIndex = imageIndex;
			_frameIndex = frameIndex;
            _queryHash = queryHash;
            _hashDifferences = hashDifferences;
		}

        /// <summary>
        /// Must mirror WriteTo's order exactly: document info, image index, frame index, hash, then
        /// differences.
        /// </summary>
        internal FoundImageFrame(Stream stream)
        {
            _documentInfo = DocumentInfo.ReadFrom(stream);
            _imageIndex = BinarySerializer.ReadVarInt(stream);
            _frameIndex = BinarySerializer.ReadVarInt(stream);
            // The hash is stored as a long. In an unchecked context, casting to long and back
            // keeps all 64 bits, so a hash above long.MaxValue is stored as a negative long and
            // comes back unchanged.
            _queryHash = (ulong)BinarySerializer.ReadLong(stream);
            _hashDifferences = BinarySerializer.ReadVarInt(stream);
        }

		/// <summary>
		/// Document info.
		/// </summary>
		public DocumentInfo DocumentInfo
		{
			get { return _documentInfo; }
		}

		/// <summary>
		/// Index of searched image.
		/// </summary>
		public int ImageIndex
		{
			get { return _imageIndex; }
		}

		/// <summary>
		/// Index of found image frame.
		/// </summary>
		public int FrameIndex
		{
			get { return _frameIndex; }
		}
        
        /// <summary>
        /// Number of hash differences.
        /// </summary>
        public int HashDifferences
        {
            get { return _hashDifferences; }
        }

        /// <summary>
        /// Internal access to the query hash, which has no public property.
        /// </summary>
        internal ulong GetHash()
        {
            return _queryHash;
        }
        
        /// <summary>
        /// Converts this instance to its equivalent string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return _documentInfo.FilePath;
        }

        internal void WriteTo(Stream stream)
        {
            _documentInfo.WriteTo(stream);
            BinarySerializer.WriteVarInt(_imageIndex, stream);
            BinarySerializer.WriteVarInt(_frameIndex, stream);
            BinarySerializer.Write((long)_queryHash, stream);
            BinarySerializer.WriteVarInt(_hashDifferences, stream);
        }
	}
}
