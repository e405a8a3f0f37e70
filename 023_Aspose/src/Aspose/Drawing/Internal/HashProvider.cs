/*
 * Recovers a length-prefixed payload. A block is run through the inherited transform, and the
 * bytes after its four-byte prefix are copied out. The block is either read from a stream or given
 * whole.
 */
using System;

namespace Aspose.Drawing.Internal
{
	internal sealed class HashProvider : PayloadTransform
	{
		public HashProvider(byte[] data, long value)
			: base(data, value)
		{
		}

		public byte[] ReadPayload(ByteStreamBase stream, ReadOptions options)
		{
			byte[] header = new byte[4];
			HashProvider.ReadFully(stream, header, 0, new int?(header.Length));
			int length = PayloadTransform.d(this.d(header, false), 0);
			int blockSize = PayloadTransform.v(length);
			byte[] block;
			byte[] result;
			int remaining = blockSize - 4;
			block = new byte[blockSize];
			// The header is already consumed, so the rest of the block fills offset 4 onward. The
			// raw header is then copied back in front before the whole block is transformed.
			HashProvider.ReadFully(stream, block, 4, new int?(remaining));
			Buffer.BlockCopy(header, 0, block, 0, 4);
			byte[] decoded = this.d(block, false);
			result = new byte[length];
			Buffer.BlockCopy(decoded, 4, result, 0, length);
			return result;
		}

		public byte[] UnwrapBlock(byte[] block)
		{
			byte[] decoded = this.d(block, false);
			int length = PayloadTransform.d(decoded, 0);
			byte[] result = new byte[length];
			Buffer.BlockCopy(decoded, 4, result, 0, length);
			return result;
		}

		private static void ReadFully(ByteStreamBase stream, byte[] buffer, int offset, int? count)
		{
			int? requested = count;
			int remaining = requested.HasValue ? requested.GetValueOrDefault() : buffer.Length - offset;
			int read;

			// Loops until the stream call returns zero or less, advancing offset and shrinking
			// remaining by each returned count.
			while ((read = stream.ziFd(buffer, offset, remaining)) > 0)
			{
				offset += read;
				remaining -= read;
			}
		}
	}
}
