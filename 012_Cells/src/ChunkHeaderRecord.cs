/*
 * Builds chunk headers in two layouts chosen by hasId. With an id they use type 6 or header bytes
 * 7 and 12, and the id comes before the size fields. Without one they use type 17 or bytes 18 and
 * 8, and there is no id.
 */
using System.IO;

internal sealed class ChunkHeaderRecord : RecordBase3
{
	internal ChunkHeaderRecord(bool hasId, int id, int size, string name)
	{
		int length = ((!hasId) ? 0 : 4) + 4 + 4 + ((name == null) ? 0 : (name.Length * 2));
		this.bodyBytes = new byte[length];
		this.typeCode = hasId ? 6 : 17;
		int offset = 0;
		if (hasId)
		{
			offset += ValueConverter.WriteInt32(this.bodyBytes, offset, id);
		}
		offset += ValueConverter.WriteInt32(this.bodyBytes, offset, size);
		BinaryCodec.WriteString(this.bodyBytes, offset, name);
	}

	internal static void WriteHeader(Stream output, bool hasId, int id, int first, int second)
	{
		byte[] header;
		int offset;
		if (hasId)
		{
			// 14 bytes in all: two leading bytes, then id, first and second. The second leading
			// byte (12 here, 8 below) equals the array length minus those two bytes.
			header = new byte[14];
			header[0] = 7;
			header[1] = 12;
			offset = 2 + ValueConverter.WriteInt32(header, 2, id);
		}
		else
		{
			header = new byte[10];
			header[0] = 18;
			header[1] = 8;
			offset = 2;
		}
		offset += ValueConverter.WriteInt32(header, offset, first);
		offset += ValueConverter.WriteInt32(header, offset, second);
		output.Write(header, 0, offset);
	}
}
