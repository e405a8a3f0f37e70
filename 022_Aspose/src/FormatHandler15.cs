/*
 * Parses an iTXt PNG chunk into a StringRecord when its first 17 bytes match a decoded signature,
 * and returns null otherwise.
 */
using System.IO;
using System.Text;

internal sealed class FormatHandler15 : PngChunk {
	public FormatHandler15() : base() {
	}

	public override ChunkKind GetChunkType() {
		return ChunkKind.iTXt;
	}

	protected override ChunkBase ReadChunk(BigEndianStream stream, int length) {
		BinaryStreamHelper reader = new BinaryStreamHelper(Encoding.UTF8);

		byte[] data = new byte[length];
		stream.Read(data, 0, data.Length);

		using(MemoryStream memoryStream = new MemoryStream(data)) {
			string signature = reader.ReadString(memoryStream, 17);
			if (signature == StringTable.DecodeString(2109618288)) {
				StringRecord record = new StringRecord();
				reader.ReadBytes(memoryStream, 1);
				record.SetMajorVersion(reader.ReadBytes(memoryStream, 1)[0]);
				record.SetMinorVersion(reader.ReadBytes(memoryStream, 1)[0]);
				reader.ReadBytes(memoryStream, 2);
				// After the signature come 1 skipped byte, the major and minor version bytes, and
				// 2 skipped bytes. The text takes the rest, so a length of 40 leaves 18 bytes.
				int nameDataLength = data.Length - 17 - 5; //17 byte for signature, 5 byte sufix.
				record.SetText(reader.ReadString(memoryStream, nameDataLength));

				return record;
			} else {
				return null;
			}
		}
	}
}
