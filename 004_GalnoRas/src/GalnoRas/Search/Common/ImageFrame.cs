/*
 * Pairs a frame index with a 64-bit hash. Save writes the index as a variable-length integer and
 * then the hash as a long, and the stream constructor reads them back in that order.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>The image frame.</summary>
	[ComVisible(false)]
	public class ImageFrame
	{
		private readonly int _index;

		private readonly ulong _hash;

		/// <summary>Gets the image frame index.</summary>
		public int Index { get { return this._index; } }

		internal ImageFrame(int index, ulong hash)
		{
			this._index = index;
			this._hash = hash;
		}

		internal ImageFrame(Stream stream)
		{
			this._index = BinarySerializer.ReadVarInt(stream);
			// The cast back from long restores the same bits that Save wrote from the ulong.
			this._hash = (ulong)BinarySerializer.ReadLong(stream);
		}

		internal ulong GetHash() { return this._hash; }

		internal void Save(Stream stream)
		{
			BinarySerializer.WriteVarInt(this._index, stream);
			BinarySerializer.Write((long)this._hash, stream);
		}
	}
}
