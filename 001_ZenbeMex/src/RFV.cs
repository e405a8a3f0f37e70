/*
 * Reads and writes byte values through the DFI reader and hFI writer, normally as bare numbers.
 * Property names are read as quoted bytes, and number-handling flags can allow quoted numbers both
 * when reading and when writing.
 */
using System;

internal sealed class RFV : xFV<byte>
{
	public RFV()
	{
		SetIsInternalConverter(true);
	}

	public override byte Read(ref DFI r, Type typeToConvert, GFN options)
	{
		return r.ReadByte();
	}

	public override void Write(hFI writer, byte value, GFN options)
	{
		writer.WriteNumberValue(value);
	}

	internal override byte ReadAsPropertyName(ref DFI r, Type typeToConvert, GFN options)
	{
		return r.ReadByteWithQuotes();
	}

	internal override void WriteAsPropertyName(hFI writer, byte value, GFN options, bool isProcessingProperty)
	{
		writer.WriteByteValue(value);
	}

	internal override byte ReadWithNumberHandling(ref DFI reader, EFU typeCode, GFN options)
	{
		// Bit 1 of the flags allows the byte to be read from a string token; any other case reads
		// a numeric token.
		if (reader.GetTokenType() == BFV.String && (1 & (int)typeCode) != 0)
		{
			return reader.ReadByteWithQuotes();
		}
		return reader.ReadByte();
	}

	internal override void WriteWithNumberHandling(hFI writer, byte value, EFU typeCode)
	{
		// Bit 2 writes the byte as a quoted string instead of a bare number.
		if ((2 & (int)typeCode) != 0)
		{
			writer.WriteNumberValueAsStringUnescaped(value);
		}
		else
		{
			writer.WriteNumberValue(value);
		}
	}

	internal override sFV GetSchema(EFU typeCode)
	{
		return xFV<byte>.CreateNumericSchema(fFV.Integer, typeCode, false);
	}
}
