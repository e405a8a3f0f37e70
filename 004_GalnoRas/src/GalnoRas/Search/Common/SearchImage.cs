using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>Defines image for searching.</summary>
	[ComVisible(false)]
	public class SearchImage
	{
		private readonly ulong _hash;

		internal SearchImage(Stream stream)
		{
			// The signature is read as a signed long. The cast back to ulong keeps all 64 bits.
			this._hash = (ulong)BinarySerializer.ReadLong(stream);
		}

		/// <summary>Creates an instance of <see cref="SearchImage"/> class.</summary>
		/// <param name="filePath">Image file path.</param>
		/// <returns>An instance of <see cref="SearchImage"/> class.</returns>
		public static SearchImage Create(string filePath)
		{
			// The file is opened read-only and shared for reading. It is closed once the hash is
			// computed, before the image is returned.
			using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return Create(stream);
			}
		}

		/// <summary>Creates an instance of <see cref="SearchImage"/> class.</summary>
		/// <param name="filePath">Image file path.</param>
		/// <param name="imageIndex">Index of an image frame in a multi-page image.</param>
		/// <returns>An instance of <see cref="SearchImage"/> class.</returns>
		public static SearchImage Create(string filePath, int imageIndex)
		{
			using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return Create(stream, imageIndex);
			}
		}

		/// <summary>Creates an instance of <see cref="SearchImage"/> class.</summary>
		/// <param name="stream">Stream with image data.</param>
		/// <returns>An instance of <see cref="SearchImage"/> class.</returns>
		public static SearchImage Create(Stream stream)
		{
			// Only the first frame's hash is used. A multi-frame image needs the overload with an
			// index to reach other frames.
			return new SearchImage(ImageHasher.ComputeHashes(stream)[0]);
		}

		/// <summary>Creates an instance of <see cref="SearchImage"/> class.</summary>
		/// <param name="stream">Stream with image data.</param>
		/// <param name="imageIndex">Index of an image frame in a multi-page image.</param>
		/// <returns>An instance of <see cref="SearchImage"/> class.</returns>
		public static SearchImage Create(Stream stream, int imageIndex)
		{
			// imageIndex is zero-based. An index outside the number of hashed frames throws.
			return new SearchImage(ImageHasher.ComputeHashes(stream)[imageIndex]);
		}

		private SearchImage(ulong hash)
		{
			this._hash = hash;
		}

		internal ulong GetSignature() { return this._hash; }

		internal void WriteSignature(Stream stream)
		{
			// This writes the same 64-bit pattern that the stream constructor reads back.
			BinarySerializer.Write((long)this._hash, stream);
		}
	}
}
