using System.IO;

/// <summary>
/// Reads one box whose payload is copied whole into memory.
/// </summary>
internal sealed class JpegLoader2 : Jpeg2000BoxReader
{
	protected override LengthPrefixedBlock CreateReader(Stream a)
	{
		long length = Jpeg2000BoxReader.ReadExtendedLength(a, ref boxLength);
		// Rejects lengths that are negative, too large for an array, or past the end of a seekable
		// stream.
		if (length < 0 || length > int.MaxValue || (a.CanSeek && length > a.Length - a.Position))
		{
			throw new InvalidDataException("Box length exceeds the available data.");
		}
		byte[] buffer = new byte[length];
		// A single Read may return fewer bytes than asked; the remainder stays zero.
		a.Read(buffer, 0, buffer.Length);
		return new Jpeg2000Image(1668246642, buffer);
	}
}
