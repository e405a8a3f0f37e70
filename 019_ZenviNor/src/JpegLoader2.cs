/*
 * Reads one box payload. It takes the length from ReadExtendedLength and rejects lengths that are
 * negative, larger than int.MaxValue, or longer than the remaining data on a seekable stream. It
 * then reads exactly that many bytes and wraps them in a Jpeg2000Image with a fixed type code.
 */
using System.IO;

internal sealed class JpegLoader2 : Jpeg2000BoxReader
{
	protected override LengthPrefixedBlock CreateReader(Stream a)
	{
		long length = Jpeg2000BoxReader.ReadExtendedLength(a, ref boxLength);
		if (length < 0 || length > int.MaxValue || (a.CanSeek && length > a.Length - a.Position))
		{
			throw new InvalidDataException("Box length exceeds the available data.");
		}
		byte[] buffer = new byte[length];
		int offset = 0;
		// Stream.Read may return fewer bytes than requested, so the loop keeps reading. A zero
		// return before the buffer is full throws.
		while (offset < buffer.Length)
		{
			int read = a.Read(buffer, offset, buffer.Length - offset);
			if (read <= 0)
			{
				throw new EndOfStreamException();
			}
			offset += read;
		}
		return new Jpeg2000Image(1668246642, buffer);
	}
}
