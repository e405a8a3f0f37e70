/*
 * Packs data into three encoded segments behind a 10-byte header, and unpacks them again. The
 * header holds the marker byte 3, a 24-bit field that Unpack skips, then the 24-bit offsets where
 * the second and third segments start. Unpack checks the marker and offsets, slices the segments
 * by those offsets, decodes each and joins them.
 */
using System;
using System.IO;

internal static class SecureEnvelope {
	public static byte[] Pack(byte[] data) {
		MemoryStream stream = new System.IO.MemoryStream();
		try {
			ByteWriter writer = new ByteWriter(stream);
			writer.Write((byte)3);
			writer.WriteInt24(16777215);
			PackEntry entry = ContainerReader.Parse(data);
			if (entry == null) {
				return null;
			}
			byte[] first = ByteConverter2.Encode(entry.GetFirst());
			byte[] second = ByteConverter2.Encode(entry.GetSecond());
			byte[] third = ByteConverter2.Encode(entry.GetThird());
			// The 10 counts the marker byte plus three 24-bit fields, so the first segment starts
			// at 10; a 5-byte first and 7-byte second segment give offsets 15 and 22.
			int secondOffset = 10 + first.Length;
			int thirdOffset = second.Length + secondOffset;
			writer.WriteInt24(secondOffset);
			writer.WriteInt24(thirdOffset);
			writer.Write(first);
			writer.Write(second);
			writer.Write(third);
			return stream.ToArray();
		} finally {
			stream.Dispose();
		}
	}
	public static byte[] Unpack(byte[] data) {
		MemoryStream stream = new System.IO.MemoryStream(data);
		try {
			BinaryInput input = new BinaryInput(stream);
			if (input.ReadByte() != 3) {
				throw new System.InvalidOperationException(StringTable.GetString(1247149898));
			}
			input.ReadInt24();
			int secondOffset = input.ReadInt24();
			int thirdOffset = input.ReadInt24();
			// The offsets must be in order and leave at least one byte for the third segment. Each
			// ReadBytes length is the next offset minus the current stream position.
			if (secondOffset > thirdOffset || thirdOffset >= data.Length) {
				throw new System.InvalidOperationException(StringTable.GetString(1247149867));
			}
			byte[] firstEncoded = input.ReadBytes(secondOffset - (int)stream.Position);
			byte[] secondEncoded = input.ReadBytes(thirdOffset - (int)stream.Position);
			byte[] thirdEncoded = input.ReadBytes(data.Length - (int)stream.Position);
			byte[] first = Compressor.Decode(firstEncoded);
			byte[] second = Compressor.Decode(secondEncoded);
			byte[] third = Compressor.Decode(thirdEncoded);
			return EnvelopeJoiner.Join(first, second, third);
		} finally {
			stream.Dispose();
		}
	}
}
