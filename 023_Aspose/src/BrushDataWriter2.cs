/*
 * Reads and writes small binary records with BinaryReader and BinaryWriter. The brush-data writer
 * picks which parts to emit from flag bits fixed at construction. RecordReader5 parses a version,
 * a unit, a header block and a payload. The ID-pair writer and reader each handle two IDs, first
 * then second.
 */
using System.IO;

internal sealed class BrushDataWriter2 : RecordWriterBase
{
	private readonly BrushDataFlags d;

	internal BrushDataWriter2(BrushDataFlags d)
	{
		this.d = d;
	}

	internal override void Write(Record3 d, BinaryWriter v)
	{
		BrushData h = (BrushData)(object)d;
		// Any transform is written before the blend data, so a reader must take it first.
		if ((this.d & BrushDataFlags.BrushDataTransform) != 0)
		{
			new TransformWriter().WriteComponents(h.GetTransform(), v);
		}
		// Without preset colors, the H flag is required for any blend output. H alone writes
		// element 1, and H with V writes elements 0 then 1.
		if ((this.d & BrushDataFlags.BrushDataPresetColors) == 0)
		{
			if ((this.d & BrushDataFlags.BrushDataBlendFactorsH) == 0)
			{
				return;
			}
			if ((this.d & BrushDataFlags.BrushDataBlendFactorsV) == 0)
			{
				new BlendFactorWriter().Write(h.GetBlendFactors()[1], v);
			}
			else
			{
				new BlendFactorWriter().Write(h.GetBlendFactors()[0], v);
				new BlendFactorWriter().Write(h.GetBlendFactors()[1], v);
			}
		}
		else if ((this.d & BrushDataFlags.BrushDataBlendFactorsH) == 0)
		{
			if ((this.d & BrushDataFlags.BrushDataBlendFactorsV) == 0)
			{
				new BlendColorsWriter().Write(h.GetBlendFactors()[0], v);
			}
			else
			{
				new BlendFactorWriter().Write(h.GetBlendFactors()[0], v);
			}
		}
	}
}

internal sealed class RecordReader5 : BlockReader3
{
	public RecordReader5()
	{
	}

	internal override bool Read(ref DirectoryEntry d, Stream v)
	{
		ParsedRecord h = new ParsedRecord(d);
		BinaryReader binaryReader = new BinaryReader(v);
		h.SetVersion(binaryReader.ReadUInt32());
		h.SetUnit((PageUnit2)binaryReader.ReadInt32());
		h.SetHeader((ByteArray)(object)new ClassicBlockReader().Read(binaryReader));
		// The header is already read here, so IsExtended can choose between the extended and
		// classic payload formats.
		if (h.IsExtended())
		{
			h.SetPayload((ReadItem)(ExtendedPayload)(object)new ExtendedPayloadReader().Read(binaryReader));
		}
		else
		{
			h.SetPayload((ReadItem)(ByteArray)(object)new ClassicBlockReader().Read(binaryReader));
		}
		// Replaces the caller's entry through ref and returns true on every path.
		d = h;
		return true;
	}
}

internal sealed class IdPairWriter : RecordWriter4
{
	public IdPairWriter()
	{
	}

	internal override void Write(BinaryWriter d, Record2 v)
	{
		IdPair idPair = (IdPair)(object)v;
		d.Write(idPair.GetFirstId());
		d.Write(idPair.GetSecondId());
	}
}

internal sealed class VersionedRecord2 : ParentState
{
	private uint version;

	internal VersionedRecord2(ParentState d)
		: base(d)
	{
	}

	internal uint GetVersion()
	{
		return version;
	}

	internal void SetVersion(uint d)
	{
		version = d;
	}
}

internal sealed class IdPairRecordReader : ReaderBase2
{
	public IdPairRecordReader()
	{
	}

	internal override Record4 Read(BinaryReader d)
	{
		ElementRecord record = new ElementRecord();
		// Reads two little-endian 32-bit unsigned IDs in the order IdPairWriter writes them.
		record.SetFirstId(d.ReadUInt32());
		record.SetSecondId(d.ReadUInt32());
		return record;
	}
}
