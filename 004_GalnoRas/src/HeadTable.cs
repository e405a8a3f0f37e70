/*
 * Reads the OpenType head table into fields that expose public getters and private setters, so
 * values change only while the table is being read. WriteRecordBody reads the fields from a
 * TrueTypeReader in the table's fixed order. It throws InvalidFormatException when the magic
 * number does not match or units-per-em falls outside 16 to 16384. GetRecordType gives the table
 * tag head.
 */
using System;
using System.Runtime.CompilerServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Font;

internal sealed class HeadTable : SizedRecordCodec
{
	private ushort majorVersion;

	private ushort minorVersion;

	private float fontRevision;

	private uint checksumAdjustment;

	private uint magicNumber;

	private OpenTypeFlags flags;

	private ushort unitsPerEm;

	private DateTime created;

	private DateTime modified;

	private Rectangle bounds;

	private OpenTypeStyles macStyle;

	private ushort lowestRecPpem;

	private OpenTypeDirectionHint fontDirectionHint;

	private ushort indexToLocFormat;

	private ushort glyphDataFormat;

	public ushort GetMajorVersion()
	{
		return majorVersion;
	}

	private void SetMajorVersion(ushort value)
	{
		majorVersion = value;
	}

	public ushort GetMinorVersion()
	{
		return minorVersion;
	}

	private void SetMinorVersion(ushort value)
	{
		minorVersion = value;
	}

	public float GetFontRevision()
	{
		return fontRevision;
	}

	private void SetFontRevision(float value)
	{
		fontRevision = value;
	}

	public uint GetChecksumAdjustment()
	{
		return checksumAdjustment;
	}

	private void SetChecksumAdjustment(uint value)
	{
		checksumAdjustment = value;
	}

	public uint GetMagicNumber()
	{
		return magicNumber;
	}

	private void SetMagicNumber(uint value)
	{
		magicNumber = value;
	}

	public OpenTypeFlags GetFlags()
	{
		return flags;
	}

	private void SetFlags(OpenTypeFlags value)
	{
		flags = value;
	}

	public ushort GetUnitsPerEm()
	{
		return unitsPerEm;
	}

	private void SetUnitsPerEm(ushort value)
	{
		unitsPerEm = value;
	}

	public DateTime GetCreated()
	{
		return created;
	}

	private void SetCreated(DateTime value)
	{
		created = value;
	}

	public DateTime GetModified()
	{
		return modified;
	}

	private void SetModified(DateTime value)
	{
		modified = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	private void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public OpenTypeStyles GetMacStyle()
	{
		return macStyle;
	}

	private void SetMacStyle(OpenTypeStyles value)
	{
		macStyle = value;
	}

	public ushort GetLowestRecPpem()
	{
		return lowestRecPpem;
	}

	private void SetLowestRecPpem(ushort value)
	{
		lowestRecPpem = value;
	}

	public OpenTypeDirectionHint GetFontDirectionHint()
	{
		return fontDirectionHint;
	}

	private void SetFontDirectionHint(OpenTypeDirectionHint value)
	{
		fontDirectionHint = value;
	}

	public ushort GetIndexToLocFormat()
	{
		return indexToLocFormat;
	}

	private void SetIndexToLocFormat(ushort value)
	{
		indexToLocFormat = value;
	}

	public ushort GetGlyphDataFormat()
	{
		return glyphDataFormat;
	}

	private void SetGlyphDataFormat(ushort value)
	{
		glyphDataFormat = value;
	}

	[SpecialName]
	public override string GetRecordType()
	{
		return "head";
	}

	/// <summary>
	/// Each read advances the reader, so the call order must match the table layout; moving one
	/// line shifts every field after it. When a check throws, the fields read before it keep their
	/// new values.
	/// </summary>
	public override void WriteRecordBody(TrueTypeReader reader)
	{
		SetMajorVersion(reader.ReadUInt16());
		SetMinorVersion(reader.ReadUInt16());
		SetFontRevision(reader.ReadSingle());
		SetChecksumAdjustment(reader.ReadUInt32());
		SetMagicNumber(reader.ReadUInt32());
		// Checked right after it is read, before anything else, so a table with any other magic
		// value is rejected early.
		if (GetMagicNumber() != 1594834165u)
		{
			throw new InvalidFormatException();
		}
		SetFlags((OpenTypeFlags)reader.ReadUInt16());
		SetUnitsPerEm(reader.ReadUInt16());
		// The range is inclusive: 16, 1000 and 16384 pass, while 8 or 20000 throw.
		if (GetUnitsPerEm() < 16 || 16384 < GetUnitsPerEm())
		{
			throw new InvalidFormatException();
		}
		// Created is read before modified, and each takes its own Mac-format date from the stream.
		SetCreated(reader.ReadMacDate());
		SetModified(reader.ReadMacDate());
		// C# evaluates arguments left to right, so the four signed values reach FromLTRB in the
		// order they are read.
		SetBounds(Rectangle.FromLTRB(reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16()));
		SetMacStyle((OpenTypeStyles)reader.ReadUInt16());
		SetLowestRecPpem(reader.ReadUInt16());
		// Read as a signed 16-bit value, unlike the unsigned fields around it, so negative hints
		// are kept.
		SetFontDirectionHint((OpenTypeDirectionHint)reader.ReadInt16());
		SetIndexToLocFormat(reader.ReadUInt16());
		SetGlyphDataFormat(reader.ReadUInt16());
	}
}
