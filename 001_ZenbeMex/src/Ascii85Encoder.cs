/*
 * Encodes a byte array as Ascii85 text. Bytes are packed big-endian four at a time into a 32-bit
 * tuple, and each full group becomes five base-85 characters offset by 33, except that an all-zero
 * full group becomes 'z'. Optional prefix and suffix strings wrap the output, and a line break
 * string is inserted so lines stay within 75 characters. Encode creates a new instance for every
 * call, because the tuple and the line count are per-call state.
 */
using System.Text;
internal sealed class Ascii85Encoder
{
	private readonly bool writePrefix;

	private readonly bool writeSuffix;

	private readonly byte[] encoded = new byte[5];

	private readonly byte[] group = new byte[4];

	private uint tuple;

	private int lineLength;

	private Ascii85Encoder(bool writePrefix, bool writeSuffix)
	{
		this.writePrefix = writePrefix;
		this.writeSuffix = writeSuffix;
	}

	internal static string Encode(byte[] data, bool writePrefix, bool writeSuffix)
	{
		Ascii85Encoder encoder = new Ascii85Encoder(writePrefix, writeSuffix);
		return encoder.EncodeBytes(data);
	}

	private string EncodeBytes(byte[] data)
	{
		// Integer division 5 / 4 gives 1, so the starting capacity equals data.Length and the
		// builder grows past it as needed.
		StringBuilder stringBuilder = new StringBuilder(data.Length * (encoded.Length / group.Length));
		lineLength = 0;
		if (writePrefix)
		{
			Append(stringBuilder, StringTable.cgza(1247210484));
		}
		int count = 0;
		tuple = 0u;
		foreach (byte b in data)
		{
			// The fourth byte fills the low 8 bits and completes the group. Bytes one to three
			// have already been shifted into bits 31-24, 23-16 and 15-8.
			if (count >= group.Length - 1)
			{
				tuple |= b;
				if (tuple == 0)
				{
					Append(stringBuilder, 'z');
				}
				else
				{
					WriteGroup(stringBuilder);
				}
				tuple = 0u;
				count = 0;
			}
			else
			{
				tuple |= (uint)b << 24 - count * 8;
				count++;
			}
		}
		// A trailing group of n bytes (1 to 3) writes n + 1 characters and is never shortened to
		// 'z', even when it is zero. For example, a single byte 0x41 gives tuple 0x41000000 and
		// two characters.
		if (count > 0)
		{
			WriteChars(count + 1, stringBuilder);
		}
		if (writeSuffix)
		{
			Append(stringBuilder, StringTable.cgza(1247210467));
		}
		return stringBuilder.ToString();
	}

	private void WriteGroup(StringBuilder builder)
	{
		WriteChars(encoded.Length, builder);
	}

	private void WriteChars(int length, StringBuilder builder)
	{
		// All five digits are computed, least significant into the last slot, and tuple ends at 0.
		// Because 85^5 exceeds 2^32, five digits hold any uint.
		for (int i = encoded.Length - 1; i >= 0; i--)
		{
			encoded[i] = (byte)(tuple % 85 + 33);
			tuple /= 85u;
		}
		for (int i = 0; i < length; i++)
		{
			char c = (char)encoded[i];
			Append(builder, c);
		}
	}

	private void Append(StringBuilder builder, string text)
	{
		// A text that would push the line past 75 characters gets the line break string before it.
		if (lineLength + text.Length > 75)
		{
			lineLength = 0;
			builder.Append(StringTable.cgza(1247103840));
		}
		else
		{
			lineLength += text.Length;
		}
		builder.Append(text);
	}

	private void Append(StringBuilder builder, char c)
	{
		builder.Append(c);
		lineLength++;
		// The break is added after the 75th character, so each full line holds 75 characters.
		if (lineLength >= 75)
		{
			lineLength = 0;
			builder.Append(StringTable.cgza(1247103840));
		}
	}
}
