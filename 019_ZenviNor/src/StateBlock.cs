/*
 * Holds 16-bit settings, key and seed words and two small byte arrays, which are read from and
 * written to a binary record in one fixed field order. formatVersion sets how much of the record
 * exists: the base block always, the two seed words from version 1, and the five extra values from
 * version 2. The first constructor fills in defaults at version 3, so a new block writes every
 * field. CopyFrom moves settings between blocks, OnSave reads them, and GetBytes writes them out
 * when IsDone() is true.
 */
using System;

internal sealed class StateBlock : StreamSegment
{
	private ushort formatVersion;

	private short bandOffset;

	private ushort frameLength;

	private ushort frameShift;

	private ushort frameMode;

	private short gainLevel;

	private short limitLevel;

	private short biasLevel;

	private short threshold;

	private short peakLevel;

	private short floorLevel;

	private short ditherLevel;

	private short ceilingLevel;

	private short decayRate;

	private short attackRate;

	private short tailLevel;

	/// <summary>
	/// Holds ten bytes, the same count that OnSave reads into it. CopyFrom may replace it with the
	/// source block's own array.
	/// </summary>
	private byte[] keyBytes = new byte[10];

	/// <summary>
	/// The first constructor sets only the first two words, so the last two stay at zero.
	/// </summary>
	private uint[] keyWords = new uint[4];

	private byte[] tagBytes = new byte[4];

	private ushort flags;

	private ushort checksum;

	private ushort crcPolynomial;

	private short gainStep;

	private short biasStep;

	private short weightStep;

	private ushort phaseStepA;

	private ushort phaseStepB;

	/// <summary>
	/// Present only in records of version 1 or later. OnSave zeroes it for older records.
	/// </summary>
	private uint[] seedWords = new uint[2];

	private short extraLevelA;

	private short extraLevelB;

	private ushort extraCountA;

	private ushort extraCountB;

	private ushort extraFlags;

	internal StateBlock(ReportContext context, DocumentSession session)
		: base(context, session)
	{
		// Version 3 makes GetBytes write the seed words and the extra values as well as the base
		// block.
		formatVersion = 3;
		flags = 64;
		frameMode = 8;
		extraLevelB = 0;
		tailLevel = 0;
		gainStep = 1434;
		biasStep = -410;
		weightStep = 205;
		extraLevelA = 1024;
		extraCountB = 32;
		extraCountA = 0;
		checksum = 32;
		crcPolynomial = 64258;
		extraFlags = 0;
		frameLength = 400;
		frameShift = 5;
		phaseStepA = 1716;
		phaseStepB = 418;
		bandOffset = 1072;
		attackRate = 530;
		decayRate = 102;
		biasLevel = 0;
		gainLevel = 1434;
		threshold = 283;
		limitLevel = 1331;
		ditherLevel = 0;
		peakLevel = 1434;
		ceilingLevel = 977;
		floorLevel = 1331;
		seedWords[0] = 0u;
		seedWords[1] = 0u;
		keyWords[0] = 0u;
		keyWords[1] = 0u;
		keyBytes[0] = 2;
		// All other key bytes stay zero from the array's creation.
		keyBytes[2] = 5;
	}

	/// <summary>
	/// Sets no fields itself, so the scalars start at zero and the arrays are new zeroed arrays
	/// until OnSave or CopyFrom fills them.
	/// </summary>
	internal StateBlock(SceneNode2 node, uint first, uint second, uint third)
		: base(node, first, second, third)
	{
	}

	public ushort GetFormatVersion()
	{
		return formatVersion;
	}

	public int[] CreateIndexBuffer()
	{
		return new int[1];
	}

	public short GetBandOffset()
	{
		return bandOffset;
	}

	public ushort GetFrameLength()
	{
		return frameLength;
	}

	public ushort GetFrameShift()
	{
		return frameShift;
	}

	public ushort GetFrameMode()
	{
		return frameMode;
	}

	public void SetFrameMode(ushort value)
	{
		frameMode = value;
	}

	public short GetGainLevel()
	{
		return gainLevel;
	}

	public short GetLimitLevel()
	{
		return limitLevel;
	}

	public short GetBiasLevel()
	{
		return biasLevel;
	}

	public short GetThreshold()
	{
		return threshold;
	}

	public short GetPeakLevel()
	{
		return peakLevel;
	}

	public short GetFloorLevel()
	{
		return floorLevel;
	}

	public short GetDitherLevel()
	{
		return ditherLevel;
	}

	public short GetCeilingLevel()
	{
		return ceilingLevel;
	}

	public short GetDecayRate()
	{
		return decayRate;
	}

	public short GetAttackRate()
	{
		return attackRate;
	}

	public short GetTailLevel()
	{
		return tailLevel;
	}

	public byte[] GetKeyBytes()
	{
		return keyBytes;
	}

	public uint[] GetKeyWords()
	{
		return keyWords;
	}

	public byte[] GetTagBytes()
	{
		return tagBytes;
	}

	public ushort GetFlags()
	{
		return flags;
	}

	/// <summary>
	/// Tests only bit 0x80 of flags. With the constructor default of 64 (0x40), the result is
	/// false.
	/// </summary>
	public bool IsFlagSet()
	{
		return (flags & 0x80u) != 0;
	}

	public ushort GetChecksum()
	{
		return checksum;
	}

	public ushort GetCrcPolynomial()
	{
		return crcPolynomial;
	}

	public short GetGainStep()
	{
		return gainStep;
	}

	public void SetGainStep(short value)
	{
		gainStep = value;
	}

	public short GetBiasStep()
	{
		return biasStep;
	}

	public void SetBiasStep(short value)
	{
		biasStep = value;
	}

	public short GetWeightStep()
	{
		return weightStep;
	}

	public ushort GetPhaseStepA()
	{
		return phaseStepA;
	}

	public void SetPhaseStepA(ushort value)
	{
		phaseStepA = value;
	}

	public ushort GetPhaseStepB()
	{
		return phaseStepB;
	}

	public void SetPhaseStepB(ushort value)
	{
		phaseStepB = value;
	}

	public uint[] GetSeedWords()
	{
		return seedWords;
	}

	public short GetExtraLevelA()
	{
		return extraLevelA;
	}

	public short GetExtraLevelB()
	{
		return extraLevelB;
	}

	public ushort GetExtraCountA()
	{
		return extraCountA;
	}

	public ushort GetExtraCountB()
	{
		return extraCountB;
	}

	public ushort GetExtraFlags()
	{
		return extraFlags;
	}

	/// <summary>
	/// Copies every setting except formatVersion, so the target keeps its own version and GetBytes
	/// writes only the fields that version allows. keyBytes and tagBytes take the source's arrays
	/// by reference, so later changes to them show in both blocks. keyWords and seedWords are
	/// copied element by element into this block's own arrays. A null source throws
	/// NullReferenceException.
	/// </summary>
	internal void CopyFrom(StateBlock source)
	{
		bandOffset = source.bandOffset;
		frameLength = source.frameLength;
		frameShift = source.frameShift;
		frameMode = source.frameMode;
		gainLevel = source.gainLevel;
		limitLevel = source.limitLevel;
		biasLevel = source.biasLevel;
		threshold = source.threshold;
		peakLevel = source.peakLevel;
		floorLevel = source.floorLevel;
		ditherLevel = source.ditherLevel;
		ceilingLevel = source.ceilingLevel;
		decayRate = source.decayRate;
		attackRate = source.attackRate;
		tailLevel = source.tailLevel;
		keyBytes = source.keyBytes;
		keyWords[0] = source.keyWords[0];
		keyWords[1] = source.keyWords[1];
		keyWords[2] = source.keyWords[2];
		keyWords[3] = source.keyWords[3];
		tagBytes = source.tagBytes;
		flags = source.flags;
		checksum = source.checksum;
		crcPolynomial = source.crcPolynomial;
		gainStep = source.gainStep;
		biasStep = source.biasStep;
		weightStep = source.weightStep;
		phaseStepA = source.phaseStepA;
		phaseStepB = source.phaseStepB;
		seedWords[0] = source.seedWords[0];
		seedWords[1] = source.seedWords[1];
		seedWords[0] = source.seedWords[0];
		seedWords[1] = source.seedWords[1];
		extraLevelA = source.extraLevelA;
		extraLevelB = source.extraLevelB;
		extraCountA = source.extraCountA;
		extraCountB = source.extraCountB;
		extraFlags = source.extraFlags;
	}

	/// <summary>
	/// Reads fields in exactly the order GetBytes writes them, so the two methods must change
	/// together. Fields that an older version lacks keep their earlier values, except the seed
	/// words, which are cleared. base.OnSave runs only after every field has been read.
	/// </summary>
	internal override void OnSave(BinaryStreamReader3 reader)
	{
		reader.SetPosition(GetLength());
		formatVersion = reader.ReadUInt16();
		if (formatVersion >= 0)
		{
			bandOffset = reader.ReadInt16();
			frameLength = reader.ReadUInt16();
			frameShift = reader.ReadUInt16();
			frameMode = reader.ReadUInt16();
			gainLevel = reader.ReadInt16();
			limitLevel = reader.ReadInt16();
			biasLevel = reader.ReadInt16();
			threshold = reader.ReadInt16();
			peakLevel = reader.ReadInt16();
			floorLevel = reader.ReadInt16();
			ditherLevel = reader.ReadInt16();
			ceilingLevel = reader.ReadInt16();
			decayRate = reader.ReadInt16();
			attackRate = reader.ReadInt16();
			tailLevel = reader.ReadInt16();
			// Fills the existing keyBytes array in place. After a CopyFrom, that array is shared
			// with the source block, which sees the new bytes too.
			reader.ReadBytes(10, keyBytes, 0);
			keyWords[0] = reader.ReadUInt32();
			keyWords[1] = reader.ReadUInt32();
			keyWords[2] = reader.ReadUInt32();
			keyWords[3] = reader.ReadUInt32();
			reader.ReadBytes(4, tagBytes, 0);
			flags = reader.ReadUInt16();
			checksum = reader.ReadUInt16();
			crcPolynomial = reader.ReadUInt16();
			gainStep = reader.ReadInt16();
			biasStep = reader.ReadInt16();
			weightStep = reader.ReadInt16();
			phaseStepA = reader.ReadUInt16();
			phaseStepB = reader.ReadUInt16();
		}
		// For example, a version-1 record reads the two seed words and then stops, and the five
		// extra values keep whatever the constructor or an earlier CopyFrom set.
		if (formatVersion >= 1)
		{
			seedWords[0] = reader.ReadUInt32();
			seedWords[1] = reader.ReadUInt32();
		}
		else
		{
			// A record older than version 1 has no seed words, so values left from an earlier read
			// or copy are cleared, not kept.
			seedWords[0] = 0u;
			seedWords[1] = 0u;
		}
		if (formatVersion >= 2)
		{
			extraLevelA = reader.ReadInt16();
			extraLevelB = reader.ReadInt16();
			extraCountA = reader.ReadUInt16();
			extraCountB = reader.ReadUInt16();
			extraFlags = reader.ReadUInt16();
		}
		base.OnSave(reader);
	}

	/// <summary>
	/// Builds the record from the fields only when IsDone() is true; otherwise the base class
	/// supplies data, offset and length. The record is assembled in a MemoryStream, and
	/// PadAndFinish turns it into the three out values.
	/// </summary>
	internal override void GetBytes(out byte[] data, out uint offset, out uint length)
	{
		if (IsDone())
		{
			if (formatVersion >= 0)
			{
				System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
				BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream);
				// The writer is disposed in finally even if a write or PadAndFinish throws.
				try
				{
					writer.WriteUInt16(formatVersion);
					writer.WriteInt16(bandOffset);
					writer.WriteUInt16(frameLength);
					writer.WriteUInt16(frameShift);
					writer.WriteUInt16(frameMode);
					writer.WriteInt16(gainLevel);
					writer.WriteInt16(limitLevel);
					writer.WriteInt16(biasLevel);
					writer.WriteInt16(threshold);
					writer.WriteInt16(peakLevel);
					writer.WriteInt16(floorLevel);
					writer.WriteInt16(ditherLevel);
					writer.WriteInt16(ceilingLevel);
					writer.WriteInt16(decayRate);
					writer.WriteInt16(attackRate);
					writer.WriteInt16(tailLevel);
					writer.WriteBytes(keyBytes);
					writer.WriteUInt32Raw(keyWords[0]);
					writer.WriteUInt32Raw(keyWords[1]);
					writer.WriteUInt32Raw(keyWords[2]);
					writer.WriteUInt32Raw(keyWords[3]);
					writer.WriteBytes(tagBytes);
					writer.WriteUInt16(flags);
					writer.WriteUInt16(checksum);
					writer.WriteUInt16(crcPolynomial);
					writer.WriteInt16(gainStep);
					writer.WriteInt16(biasStep);
					writer.WriteInt16(weightStep);
					writer.WriteUInt16(phaseStepA);
					writer.WriteUInt16(phaseStepB);
					// The version checks match those in OnSave. For example, a block at version 1
					// writes the seed words but not the extra values, which gives a record that
					// OnSave reads back fully.
					if (formatVersion >= 1)
					{
						writer.WriteUInt32Raw(seedWords[0]);
						writer.WriteUInt32Raw(seedWords[1]);
					}
					if (formatVersion >= 2)
					{
						writer.WriteInt16(extraLevelA);
						writer.WriteInt16(extraLevelB);
						writer.WriteUInt16(extraCountA);
						writer.WriteUInt16(extraCountB);
						writer.WriteUInt16(extraFlags);
					}
					PadAndFinish(writer, memoryStream, out data, out offset, out length);
				}
				finally
				{
					((IDisposable)writer).Dispose();
				}
			}
			else
			{
				base.GetBytes(out data, out offset, out length);
			}
		}
		else
		{
			base.GetBytes(out data, out offset, out length);
		}
	}
}
