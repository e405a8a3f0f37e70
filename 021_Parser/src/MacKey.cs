/*
 * Reads length-prefixed blocks through the inherited Transform. ReadBlock reads a 4-byte header
 * and transforms it to get the payload length, then reads the rest of the padded block and
 * transforms the whole block. It returns the payload that follows the 4-byte prefix. Unwrap does
 * the same for a value already in memory.
 */
using System;
using System.IO;

internal sealed class MacKey : CipherChain
{
	public byte[] ReadBlock(ByteStreamBase inputStream, BinaryFrameBase crypt)
	{
		int headerSize = 4;
		byte[] header = new byte[headerSize];
		ReadFully(inputStream, header, 0, header.Length);
		int length = ReadInt32(Transform(header, false), 0);
		// The upper bound keeps length plus the header within int range.
		if (length < 0 || length > int.MaxValue - headerSize)
		{
			throw new InvalidDataException();
		}
		int paddedSize = PaddedSize(length);
		// PaddedSize must cover the header plus all length payload bytes, otherwise the block is
		// rejected.
		if (paddedSize < headerSize || paddedSize - headerSize < length)
		{
			throw new InvalidDataException();
		}
		int remaining = paddedSize - headerSize;
		byte[] buffer = new byte[paddedSize];
		ReadFully(inputStream, buffer, 4, new int?(remaining));
		// The header bytes read earlier go back to the front so the whole block is transformed
		// together.
		Buffer.BlockCopy(header, 0, buffer, 0, 4);
		byte[] decoded = Transform(buffer, false);
		if (decoded == null || decoded.Length - 4 < length)
		{
			throw new InvalidDataException();
		}
		byte[] result = new byte[length];
		Buffer.BlockCopy(decoded, 4, result, 0, length);
		return result;
	}

	public byte[] Unwrap(byte[] value)
	{
		byte[] decoded = Transform(value, false);
		int length = ReadInt32(decoded, 0);
		if (length < 0 || decoded.Length - 4 < length)
		{
			throw new InvalidDataException();
		}
		byte[] result = new byte[length];
		Buffer.BlockCopy(decoded, 4, result, 0, length);
		return result;
	}

	private static void ReadFully(ByteStreamBase input, byte[] buffer, int offset, int? count)
	{
		int? requested = count;
		// A null count means "fill to the end of the buffer". Reaching end of stream before the
		// requested bytes are read is reported as an error.
		int remaining = (requested.HasValue ? requested.GetValueOrDefault() : (buffer.Length - offset));
		int read;
		// Read may return fewer bytes than requested, so it loops until a return of 0.
		while ((read = input.Read(buffer, offset, remaining)) > 0)
		{
			offset += read;
			remaining -= read;
		}
		if (remaining > 0)
		{
			throw new EndOfStreamException();
		}
	}
}
