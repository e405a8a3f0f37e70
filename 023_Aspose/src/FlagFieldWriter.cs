/*
 * Serialises a FieldRecord to a binary stream, writing only the fields whose bit is set in the
 * mask given at construction.
 */
using System.IO;

internal sealed class FlagFieldWriter : RecordWriterBase2
{
	internal FlagFieldWriter(FieldMask d)
	{
		this.fields = d;
	}

	internal override void WriteFields(Record3 d, BinaryWriter v)
	{
		// Fields go out in ascending bit order from 1 to 4096 with no markers, so a reader needs
		// the same mask to know what follows; mask 6 (2 | 4) writes style then kind as two ints.
		// Enum values are written as 32-bit ints, and nested parts use their own writers.
		FieldRecord fieldRecord = (FieldRecord)d;
		if ((uint)((int)this.fields & 1) > 0u)
		{
			new PayloadWriter2().WriteFields(fieldRecord.GetPayload(), v);
		}
		if ((uint)((int)this.fields & 2) > 0u)
		{
			v.Write((int)fieldRecord.GetStyle());
		}
		if ((uint)((int)this.fields & 4) > 0u)
		{
			v.Write((int)fieldRecord.GetKind());
		}
		if ((uint)((int)this.fields & 8) > 0u)
		{
			v.Write((int)fieldRecord.GetUnit());
		}
		if ((uint)((int)this.fields & 16) > 0u)
		{
			v.Write(fieldRecord.GetWidth());
		}
		if ((uint)((int)this.fields & 32) > 0u)
		{
			v.Write((int)fieldRecord.GetAlignment());
		}
		if ((uint)((int)this.fields & 64) > 0u)
		{
			v.Write((int)fieldRecord.GetJoin());
		}
		if ((uint)((int)this.fields & 128) > 0u)
		{
			v.Write(fieldRecord.GetScale());
		}
		if ((uint)((int)this.fields & 256) > 0u)
		{
			new SchemaWriter().WriteFields(fieldRecord.GetSchema(), v);
		}
		if ((uint)((int)this.fields & 512) > 0u)
		{
			v.Write((int)fieldRecord.GetMode());
		}
		if ((uint)((int)this.fields & 1024) > 0u)
		{
			new BrushWriter().WriteFields(fieldRecord.GetBrush(), v);
		}
		if ((uint)((int)this.fields & 2048) > 0u)
		{
			new NestedSerializer().WriteFields(fieldRecord.GetNested(), v);
		}
		if ((uint)((int)this.fields & 4096) > 0u)
		{
			new LengthPrefixedWriter().WriteTo(fieldRecord.GetData(), v);
		}
	}

	private readonly FieldMask fields;
}
