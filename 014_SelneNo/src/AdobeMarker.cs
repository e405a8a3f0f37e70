/*
 * Reads and writes a 12-byte marker payload: a five-byte signature, a big-endian 16-bit version,
 * two 16-bit flag words and one transform byte. ReadAdobeMarker returns null when the segment is
 * too short or the signature differs. WriteAdobeMarker emits two marker bytes, a length of 14 and
 * the payload built from the fields.
 */
using System.IO;



internal sealed class AdobeMarker
{
	private int flags0;

	private int flags1;

	private byte transform;

	private int version;

	public int GetFlags0()
	{
		return flags0;
	}

	public void SetFlags0(int value)
	{
		flags0 = value;
	}

	public int GetFlags1()
	{
		return flags1;
	}

	public void SetFlags1(int value)
	{
		flags1 = value;
	}

	public byte GetTransform()
	{
		return transform;
	}

	public void SetTransform(byte value)
	{
		transform = value;
	}

	public int GetVersion()
	{
		return version;
	}

	public void SetVersion(int value)
	{
		version = value;
	}

	public static AdobeMarker ReadAdobeMarker(JpegStreamReader stream)
	{
		AdobeMarker marker = new AdobeMarker();
		stream.TryReadMarkerWord(out var length);
		// The length counts its own two bytes, so a value under 2 leaves no payload and yields
		// null.
		if (length < 2)
		{
			return null;
		}
		byte[] array = new byte[length - 2];
		stream.ReadBytes(array, 0, array.Length);
		// Bytes past the first 12 are read off the stream but ignored.
		if (array.Length >= 12 && array[0] == 65 && array[1] == 100 && array[2] == 111 && array[3] == 98 && array[4] == 101)
		{
			// For example, bytes 0x00 0x65 give (0 << 8) + 101 = 101.
			marker.SetVersion((array[5] << 8) + array[6]);
			marker.SetFlags0((array[7] << 8) + array[8]);
			marker.SetFlags1((array[9] << 8) + array[10]);
			marker.SetTransform(array[11]);
			return marker;
		}
		return null;
	}

	public static void WriteAdobeMarker(Stream stream, AdobeMarker info)
	{
		stream.WriteByte(byte.MaxValue);
		stream.WriteByte(238);
		stream.WriteByte(0);
		// 14 is the 2 length bytes plus the 12 payload bytes; only the low 16 bits of each int
		// field are written.
		stream.WriteByte(14);
		byte[] array = new byte[12];
		array[0] = 65;
		array[1] = 100;
		array[2] = 111;
		array[3] = 98;
		array[4] = 101;
		array[5] = (byte)(info.version >> 8);
		array[6] = (byte)info.version;
		array[7] = (byte)(info.flags0 >> 8);
		array[8] = (byte)info.flags0;
		array[9] = (byte)(info.flags1 >> 8);
		array[10] = (byte)info.flags1;
		array[11] = info.transform;
		stream.Write(array, 0, array.Length);
	}
}
