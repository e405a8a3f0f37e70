/*
 * Pulls a raw payload out of a length-checked binary header. DecodeEmbedded checks the declared
 * total length and maps a version code through GetFontType. It then skips fixed and
 * length-prefixed header fields and returns the trailing bytes, passing them through XorFontArray
 * when a flag is set. Any mismatch along the way returns null.
 */
using System.IO;

internal sealed class PayloadDecoder
{
	public PayloadDecoder()
	{
	}

	public static byte[] DecodeEmbedded(byte[] data)
	{
		if (data == null || data.Length == 0)
		{
			return null;
		}

		using (MemoryStream ms = new MemoryStream(data))
		{
			using (BinaryReader br = new BinaryReader(ms))
			{
				// The leading little-endian Int32 must equal the length of the whole array, so a
				// 500-byte array must start with 500.
				int total = br.ReadInt32();
				if (total != br.BaseStream.Length)
				{
					return null;
				}

				int raw_length = br.ReadInt32();

				BinaryKind type = GetFontType(br.ReadInt32());
				if (type == BinaryKind.Unknown)
				{
					return null;
				}

				int flags = br.ReadInt32();

				br.BaseStream.Position += 18;

				if (br.ReadInt16() != 0x504C) //'LP'
				{
					return null;
				}

				br.BaseStream.Position += 46;

				// Each of these fields is a short length followed by that many bytes plus two
				// more; num = 10 skips 12 bytes.
				short num = br.ReadInt16();
				br.BaseStream.Position += (num) + 2;
				short num2 = br.ReadInt16();
				br.BaseStream.Position += (num2) + 2;
				short num3 = br.ReadInt16();
				br.BaseStream.Position += (num3) + 2;
				short num4 = br.ReadInt16();
				br.BaseStream.Position += num4;

				if (type == BinaryKind.OpenTypeCff || type == BinaryKind.PostScriptOpenType)
				{
					br.BaseStream.Position += 2;
					short num5 = br.ReadInt16();

					br.BaseStream.Position += num5;

					if (type == BinaryKind.PostScriptOpenType)
					{
						br.BaseStream.Position += 2 + 4 + 4;

						short num6 = br.ReadInt16();

						br.BaseStream.Position += num6;

						br.BaseStream.Position += 2 + 2;

						int numPdf = br.ReadInt32();

						br.BaseStream.Position += numPdf;
					}
				}

				// The remaining bytes must be exactly raw_length, so trailing or missing data
				// rejects the input.
				if (br.BaseStream.Position + raw_length != br.BaseStream.Length)
				{
					return null;
				}

				if (BitUtils.TestBit(flags, 4))
				{
					return null;
				}

				byte[] buffer = br.ReadBytes(raw_length);

				if (BitUtils.TestBit(flags, 0x10000000))
				{
					XorFontArray(buffer);
				}
				return buffer;
			}
		}
	}

	private static BinaryKind GetFontType(int type)
	{
		switch (type)
		{
			case 0x10000: //1.0

				return BinaryKind.TrueType;
			case 0x20001: //2.1

				return BinaryKind.OpenTypeCff;
			case 0x20002: //2.2

				return BinaryKind.PostScriptOpenType;
			default:

				return BinaryKind.Unknown;
		}
	}

	private static void XorFontArray(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = (byte)(data[i] ^ 0x50);
		}
	}
}
