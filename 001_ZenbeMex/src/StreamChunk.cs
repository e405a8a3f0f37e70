/*
 * Splits a buffer into chunks, each headed by a 32-bit word read with BitConverter: bits 0-9 give
 * the id, bits 10-19 the kind, bits 20-31 the length. A length of 0xFFF means a further 4-byte
 * word holds the real length. Each chunk copies its bytes into its own array and can be read
 * through RecordReader4.
 */
using System;
using System.Collections.Generic;

internal sealed class StreamChunk
{
	internal static List<StreamChunk> ParseChunks(byte[] buf)
	{
		List<StreamChunk> result = new List<StreamChunk>();
		int offset = 0;
		// Fewer than 4 remaining bytes end parsing, and those trailing bytes are dropped.
		while (offset + 4 <= buf.Length)
		{
			uint word = BitConverter.ToUInt32(buf, offset);
			offset += 4;

			// Example: word 0x00500C07 gives id 7, kind 3 and length 5.
			int scriptValue = (int)(word & 0x3FF);
			int categoryValue = (int)((word >> 10) & 0x3FF);
			long length = (word >> 20) & 0xFFF;

			// Large segment: next 4 bytes store the length when the 12-bit field is 0xFFF.
			if (length == 0xFFF)
			{
				// A truncated extended length ends parsing without adding a chunk.
				if (offset + 4 > buf.Length)
				{
					break;
				}

				length = BitConverter.ToUInt32(buf, offset);
				offset += 4;
			}

			// A length running past the buffer is cut to the remaining bytes, so the last chunk
			// may be short instead of throwing.
			if (offset + length > buf.Length)
			{
				length = buf.Length - offset;
			}

			byte[] arr = new byte[length];
			Buffer.BlockCopy(buf, offset, arr, 0, (int)length);
			offset += (int)length;

			result.Add(new StreamChunk(scriptValue, categoryValue, arr));
		}

		return result;
	}

	private readonly int mScriptValue;
	private readonly int mCategoryValue;
	private readonly byte[] mData;

	private StreamChunk(int scriptValue, int categoryValue, byte[] data)
	{
		mScriptValue = scriptValue;
		mCategoryValue = categoryValue;
		mData = data;
	}

	internal RecordReader4 OpenStream()
	{
		return new RecordReader4(mData);
	}

	internal int GetId()
	{
		return mScriptValue;
	}

	internal int GetKind()
	{
		return mCategoryValue;
	}

	internal byte[] GetData()
	{
		return mData;
	}
}
