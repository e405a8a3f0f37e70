using System;
using System.IO;

/// <summary>
/// Expands hexadecimal text data into binary data.
/// </summary>
internal sealed class NullHandler : DecoderBase3
{
	internal NullHandler() : base(EntryKind.Hex, null)
	{
	}


	internal override bool IsSeekable()
	{
		return false;
	}

	/// <summary>
	/// This handler has no source; asking for one always throws.
	/// </summary>
	internal override NamedItemCollection GetSource()
	{
		throw new InvalidOperationException(StringTable2.Lookup(-2077007315));
	}


	internal override BitmapSourceBase DecodeHex(Stream d)
	{
		System.IO.MemoryStream output = new System.IO.MemoryStream((int)d.Length * 2);

		// Expands the hex data into binary format.
		ByteReader3 reader = new ByteReader3(d, null);
		// Decoding always starts from the beginning of the stream, whatever its current position.
		d.Position = 0;
		System.Text.StringBuilder digits = new System.Text.StringBuilder(2);
		// Two characters are read per byte, stopping at '>' or the end. Whitespace is skipped;
		// any other non-hex character makes byte.Parse throw FormatException.
		while (!reader.AtEnd() && !reader.IsNext('>'))
		{
			digits.Length = 0;
			// If the second read hits '>' or the end, the lone digit becomes a whole byte: "A"
			// gives 0x0A, and the '>' is consumed.
			for (int index = 0; index <= 1; index++)
			{
				int character = reader.ReadChar();
				if (character == -1 || character == '>')
					break;
				if (char.IsWhiteSpace((char)character))
				{
					index--;
					continue;
				}
				digits.Append((char)character);
			}
			string hex = digits.ToString();

			// A pair that yielded no digits writes nothing.
			if (hex != string.Empty)
				output.WriteByte(byte.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier));
		}
		return new ByteReader3(output, null);
	}

	internal override void SetSink(NamedItemCollection aData)
	{
		// nop
	}
}
