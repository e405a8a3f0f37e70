/*
 * Holds one version-numbered binary record made of 16-bit fields and small byte and word arrays. A
 * new record gets built-in defaults, and an existing one is read from the position GetByteCount()
 * gives. WriteBody reads the fields in a fixed order and uses formatVersion to decide which later
 * groups are present. SerializeAndChecksum writes the same order back, but only for new records.
 * ApplyScale, LoadFromSource and CopyFrom change the fields in between.
 */
using System;
using System.IO;
internal sealed class CodecState3 : ResourceSerializer
{
	private ushort formatVersion;
	private short levelOne;
	private ushort sampleCountA;
	private ushort sampleCountB;
	private ushort pointCount;
	private short levelTwo;
	private short levelThree;
	private short levelFour;
	private short levelFive;
	private short levelSix;
	private short levelSeven;
	private short levelEight;
	private short levelNine;
	private short levelTen;
	private short levelEleven;
	private short levelTwelve;
	private byte[] keyBytes = new byte[10];
	private uint[] keyWords = new uint[4];
	private byte[] tagBytes = new byte[4];
	private ushort widthA;
	private ushort widthB;
	private ushort widthC;
	private short scaleBase;
	private short scaleOffsetA;
	private short scaleOffsetB;
	private ushort spanA;
	private ushort spanB;
	private uint[] extraWords = new uint[2];
	private short tiltA;
	private short tiltB;
	private ushort bandA;
	private ushort bandB;
	private ushort bandC;
	private ushort bandD;
	private ushort bandE;
	/// <summary>
	/// Builds a new version-3 record with default values. bandD and bandE stay zero, as do
	/// keyWords[2], keyWords[3], all of tagBytes and every keyBytes entry other than indexes 0 and
	/// 2.
	/// </summary>
	internal CodecState3(ElementContext context, FontFile5 font) : base(context, font)
	{
		formatVersion = 3;
		widthA = 64;
		pointCount = 8;
		tiltB = 0;
		levelTwelve = 0;
		scaleBase = 1434;
		scaleOffsetA = -410;
		scaleOffsetB = 205;
		tiltA = 1024;
		bandB = 32;
		bandA = 0;
		widthB = 32;
		widthC = 64258;
		bandC = 0;
		sampleCountA = 400;
		sampleCountB = 5;
		spanA = 1716;
		spanB = 418;
		levelOne = 1072;
		levelEleven = 530;
		levelTen = 102;
		levelFour = 0;
		levelTwo = 1434;
		levelFive = 283;
		levelThree = 1331;
		levelEight = 0;
		levelSix = 1434;
		levelNine = 977;
		levelSeven = 1331;
		extraWords[0] = 0u;
		extraWords[1] = 0u;
		keyWords[0] = 0u;
		keyWords[1] = 0u;
		keyBytes[0] = 2;
		keyBytes[2] = 5;
	}
	/// <summary>
	/// Wraps an existing record through the base class. Every field, formatVersion included, stays
	/// zero until WriteBody reads it.
	/// </summary>
	internal CodecState3(ElementFactory4 factory, uint offset, uint length, uint checksum) : base(factory, offset, length, checksum)
	{
	}
	/// <summary>
	/// Multiplies the metric fields by target / scaleBase, so scaleBase ends near target. For
	/// example, scaleBase 1434 and target 717 give a factor of 0.5, which turns levelOne 1072 into
	/// 536, scaleOffsetA -410 into -205 and spanB 418 into 209. The casts truncate toward zero.
	/// scaleOffsetB, levelTwelve, tiltB and the count, width and band fields are not scaled.
	/// </summary>
	internal void ApplyScale(short target)
	{
		// Without this guard, the float division would give an infinite or NaN factor.
		if (scaleBase == 0)
			return;
		float factor = (float)target / (float)scaleBase;
		scaleBase = (short)(scaleBase * factor);
		scaleOffsetA = (short)(scaleOffsetA * factor);
		tiltA = (short)(tiltA * factor);
		spanA = (ushort)(spanA * factor);
		spanB = (ushort)(spanB * factor);
		levelOne = (short)(levelOne * factor);
		levelEleven = (short)(levelEleven * factor);
		levelTen = (short)(levelTen * factor);
		levelFour = (short)(levelFour * factor);
		levelTwo = (short)(levelTwo * factor);
		levelFive = (short)(levelFive * factor);
		levelThree = (short)(levelThree * factor);
		levelEight = (short)(levelEight * factor);
		levelSix = (short)(levelSix * factor);
		levelNine = (short)(levelNine * factor);
		levelSeven = (short)(levelSeven * factor);
	}
	public static string GetName()
	{
		return "IitKmY4cFDUpLlSF1X4FquySDDShsF|2B_sfC";
	}
	public ushort GetFormatVersion()
	{
		return formatVersion;
	}
	public short GetLevelOne()
	{
		return levelOne;
	}
	public ushort GetSampleCountA()
	{
		return sampleCountA;
	}
	internal void SetSampleCountA(ushort value)
	{
		sampleCountA = value;
	}
	public ushort GetSampleCountB()
	{
		return sampleCountB;
	}
	internal void SetSampleCountB(ushort value)
	{
		sampleCountB = value;
	}
	public ushort GetPointCount()
	{
		return pointCount;
	}
	internal void SetPointCount(ushort value)
	{
		pointCount = value;
	}
	public short GetLevelTwo()
	{
		return levelTwo;
	}
	public short GetLevelThree()
	{
		return levelThree;
	}
	public short GetLevelFour()
	{
		return levelFour;
	}
	public short GetLevelFive()
	{
		return levelFive;
	}
	public short GetLevelSix()
	{
		return levelSix;
	}
	public short GetLevelSeven()
	{
		return levelSeven;
	}
	public short GetLevelEight()
	{
		return levelEight;
	}
	public short GetLevelNine()
	{
		return levelNine;
	}
	public short GetLevelTen()
	{
		return levelTen;
	}
	public short GetLevelEleven()
	{
		return levelEleven;
	}
	public short GetLevelTwelve()
	{
		return levelTwelve;
	}
	/// <summary>
	/// Returns the live array rather than a copy, so a caller's edits reach the next serialization.
	/// </summary>
	public byte[] GetKeyBytes()
	{
		return keyBytes;
	}
	/// <summary>
	/// Accepts any length. WriteBody reads exactly 10 bytes into this array and the writer emits
	/// all of it, so the layout matches only while it holds 10 bytes.
	/// </summary>
	internal void SetKeyBytes(byte[] value)
	{
		keyBytes = value;
	}
	public uint[] GetKeyWords()
	{
		return keyWords;
	}
	/// <summary>
	/// CopyFrom, WriteBody and the writer index entries 0 to 3 directly, so any other length is
	/// rejected. A null array fails on the Length access.
	/// </summary>
	internal void SetKeyWords(uint[] value)
	{
		if (value.Length != 4)
			throw new FontFormatException2("IitKmY4cFDUpLlSF1X4FquyY4ritZeXH7b7Yg1EA");
		keyWords = value;
	}
	public byte[] GetTagBytes()
	{
		return tagBytes;
	}
	public ushort GetWidthA()
	{
		return widthA;
	}
	internal void SetWidthA(ushort value)
	{
		widthA = value;
	}
	public ushort GetWidthB()
	{
		return widthB;
	}
	public ushort GetWidthC()
	{
		return widthC;
	}
	public short GetScaleBase()
	{
		return scaleBase;
	}
	internal void SetScaleBase(short value)
	{
		scaleBase = value;
	}
	public short GetScaleOffsetA()
	{
		return scaleOffsetA;
	}
	internal void SetScaleOffsetA(short value)
	{
		scaleOffsetA = value;
	}
	public short GetScaleOffsetB()
	{
		return scaleOffsetB;
	}
	public ushort GetSpanA()
	{
		return spanA;
	}
	internal void SetSpanA(ushort value)
	{
		spanA = value;
	}
	public ushort GetSpanB()
	{
		return spanB;
	}
	internal void SetSpanB(ushort value)
	{
		spanB = value;
	}
	public uint[] GetExtraWords()
	{
		return extraWords;
	}
	public short GetTiltA()
	{
		return tiltA;
	}
	internal void SetTiltA(short value)
	{
		tiltA = value;
	}
	public short GetTiltB()
	{
		return tiltB;
	}
	internal void SetTiltB(short value)
	{
		tiltB = value;
	}
	public ushort GetBandA()
	{
		return bandA;
	}
	public ushort GetBandB()
	{
		return bandB;
	}
	public ushort GetBandC()
	{
		return bandC;
	}
	public ushort GetBandD()
	{
		return bandD;
	}
	public ushort GetBandE()
	{
		return bandE;
	}
	/// <summary>
	/// Passes pointCount to StyleFlags only when it is nonzero. A zero count uses the parameterless
	/// constructor.
	/// </summary>
	public StyleFlags CreateRecord()
	{
		if (pointCount != 0)
			return new StyleFlags(pointCount);
		return new StyleFlags();
	}
	internal void SetWidthB(ushort value)
	{
		widthB = value;
	}
	internal void SetWidthC(ushort value)
	{
		widthC = value;
	}
	internal void ResetTiltB(short value)
	{
		tiltB = value;
	}
	internal void SetBandB(ushort value)
	{
		bandB = value;
	}
	internal void SetLevelOne(short value)
	{
		levelOne = value;
	}
	internal void SetBandC(ushort value)
	{
		bandC = value;
	}
	internal void SetBandD(ushort value)
	{
		bandD = value;
	}
	internal void SetBandE(ushort value)
	{
		bandE = value;
	}
	/// <summary>
	/// Fills the four arrays in place, so arrays handed out earlier by the getters see the new
	/// contents. A null source is ignored, and any other ResourceSerializer type throws
	/// ParseException2.
	/// </summary>
	internal override void CopyFrom(ResourceSerializer source)
	{
		if (source == null)
			return;
		CodecState3 other = source as CodecState3;
		if (other == null)
			throw new ParseException2("IitKmY4cFDUpLlSF1X4Fqu2fzhKyyLL4");
		formatVersion = other.formatVersion;
		levelOne = other.levelOne;
		sampleCountA = other.sampleCountA;
		sampleCountB = other.sampleCountB;
		pointCount = other.pointCount;
		levelTwo = other.levelTwo;
		levelThree = other.levelThree;
		levelFour = other.levelFour;
		levelFive = other.levelFive;
		levelSix = other.levelSix;
		levelSeven = other.levelSeven;
		levelEight = other.levelEight;
		levelNine = other.levelNine;
		levelTen = other.levelTen;
		levelEleven = other.levelEleven;
		levelTwelve = other.levelTwelve;
		// Array.CopyTo throws when the other array is longer than this one, and leaves trailing
		// bytes untouched when it is shorter.
		other.keyBytes.CopyTo(keyBytes, 0);
		keyWords[0] = other.keyWords[0];
		keyWords[1] = other.keyWords[1];
		keyWords[2] = other.keyWords[2];
		keyWords[3] = other.keyWords[3];
		other.tagBytes.CopyTo(tagBytes, 0);
		widthA = other.widthA;
		widthB = other.widthB;
		widthC = other.widthC;
		scaleBase = other.scaleBase;
		scaleOffsetA = other.scaleOffsetA;
		scaleOffsetB = other.scaleOffsetB;
		spanA = other.spanA;
		spanB = other.spanB;
		extraWords[0] = other.extraWords[0];
		extraWords[1] = other.extraWords[1];
		tiltA = other.tiltA;
		tiltB = other.tiltB;
		bandA = other.bandA;
		bandB = other.bandB;
		bandC = other.bandC;
		bandD = other.bandD;
		bandE = other.bandE;
	}
	/// <summary>
	/// Copies ascender, descender and line gap from the metrics GetSource().bpbt() returns. spanB
	/// stores the descender negated, so a descender of -410 gives spanB 410 while scaleOffsetA
	/// keeps -410.
	/// </summary>
	internal void LoadFromSource()
	{
		GlyphMetrics metrics = GetSource().bpbt();
		scaleBase = metrics.GetAscender();
		scaleOffsetA = metrics.GetDescender();
		scaleOffsetB = metrics.GetLineGap();
		spanA = (ushort)metrics.GetAscender();
		spanB = (ushort)(-metrics.GetDescender());
	}
	/// <summary>
	/// Counted in bytes, the first group takes 78. Version 1 adds 8 more, version 2 another 10 and
	/// version 5 another 4, so a version-3 record uses 96 bytes and a version-5 record uses 100.
	/// The base class reads after these fields.
	/// </summary>
	internal override void WriteBody(BinaryStreamReader reader)
	{
		reader.Seek(GetByteCount());
		formatVersion = reader.ReadUInt16();
		// formatVersion is unsigned, so this group is read for every version.
		if (formatVersion >= 0)
		{
			levelOne = reader.ReadInt16();
			sampleCountA = reader.ReadUInt16();
			sampleCountB = reader.ReadUInt16();
			pointCount = reader.ReadUInt16();
			levelTwo = reader.ReadInt16();
			levelThree = reader.ReadInt16();
			levelFour = reader.ReadInt16();
			levelFive = reader.ReadInt16();
			levelSix = reader.ReadInt16();
			levelSeven = reader.ReadInt16();
			levelEight = reader.ReadInt16();
			levelNine = reader.ReadInt16();
			levelTen = reader.ReadInt16();
			levelEleven = reader.ReadInt16();
			levelTwelve = reader.ReadInt16();
			reader.ReadBytes(10, keyBytes, 0);
			keyWords[0] = reader.ReadUInt32();
			keyWords[1] = reader.ReadUInt32();
			keyWords[2] = reader.ReadUInt32();
			keyWords[3] = reader.ReadUInt32();
			reader.ReadBytes(4, tagBytes, 0);
			widthA = reader.ReadUInt16();
			widthB = reader.ReadUInt16();
			widthC = reader.ReadUInt16();
			scaleBase = reader.ReadInt16();
			scaleOffsetA = reader.ReadInt16();
			scaleOffsetB = reader.ReadInt16();
			spanA = reader.ReadUInt16();
			spanB = reader.ReadUInt16();
		}
		if (formatVersion >= 1)
		{
			extraWords[0] = reader.ReadUInt32();
			extraWords[1] = reader.ReadUInt32();
		}
		else
		{
			// Extra words are zeroed rather than left over from the defaults or an earlier read.
			extraWords[0] = 0u;
			extraWords[1] = 0u;
		}
		if (formatVersion >= 2)
		{
			tiltA = reader.ReadInt16();
			tiltB = reader.ReadInt16();
			bandA = reader.ReadUInt16();
			bandB = reader.ReadUInt16();
			bandC = reader.ReadUInt16();
		}
		// For versions 2 to 4, bandD and bandE keep whatever values they held before the call.
		if (formatVersion >= 5)
		{
			bandD = reader.ReadUInt16();
			bandE = reader.ReadUInt16();
		}
		base.WriteBody(reader);
	}
	/// <summary>
	/// Only a record with IsNew() true is rebuilt from its fields; any other record is produced by
	/// the base class. The fields go out in the same order and under the same version gates that
	/// WriteBody reads.
	/// </summary>
	internal override void SerializeAndChecksum(out byte[] data, out uint checksum, out uint length)
	{
		if (IsNew())
		{
			if (formatVersion >= 0)
			{
				MemoryStream memoryStream = new MemoryStream();
				using BinaryStreamWriter2 writer = new BinaryStreamWriter2(memoryStream, true);
				writer.WriteUInt16(formatVersion);
				writer.WriteInt16(levelOne);
				writer.WriteUInt16(sampleCountA);
				writer.WriteUInt16(sampleCountB);
				writer.WriteUInt16(pointCount);
				writer.WriteInt16(levelTwo);
				writer.WriteInt16(levelThree);
				writer.WriteInt16(levelFour);
				writer.WriteInt16(levelFive);
				writer.WriteInt16(levelSix);
				writer.WriteInt16(levelSeven);
				writer.WriteInt16(levelEight);
				writer.WriteInt16(levelNine);
				writer.WriteInt16(levelTen);
				writer.WriteInt16(levelEleven);
				writer.WriteInt16(levelTwelve);
				writer.WriteBytes(keyBytes);
				writer.WriteFixed32(keyWords[0]);
				writer.WriteFixed32(keyWords[1]);
				writer.WriteFixed32(keyWords[2]);
				writer.WriteFixed32(keyWords[3]);
				writer.WriteBytes(tagBytes);
				writer.WriteUInt16(widthA);
				writer.WriteUInt16(widthB);
				writer.WriteUInt16(widthC);
				writer.WriteInt16(scaleBase);
				writer.WriteInt16(scaleOffsetA);
				writer.WriteInt16(scaleOffsetB);
				writer.WriteUInt16(spanA);
				writer.WriteUInt16(spanB);
				if (formatVersion >= 1)
				{
					writer.WriteFixed32(extraWords[0]);
					writer.WriteFixed32(extraWords[1]);
				}
				if (formatVersion >= 2)
				{
					writer.WriteInt16(tiltA);
					writer.WriteInt16(tiltB);
					writer.WriteUInt16(bandA);
					writer.WriteUInt16(bandB);
					writer.WriteUInt16(bandC);
				}
				if (formatVersion >= 5)
				{
					writer.WriteUInt16(bandD);
					writer.WriteUInt16(bandE);
				}
				// Produces data, checksum and length from the writer and stream, then returns so
				// the fallback below is skipped.
				PadAndFinish(writer, memoryStream, out data, out checksum, out length);
				return;
			}
			base.SerializeAndChecksum(out data, out checksum, out length);
		}
		else
		{
			base.SerializeAndChecksum(out data, out checksum, out length);
		}
	}
}
