/*
 * Serializes a FieldRecord by writing only the parts selected in a RecordFields mask given at
 * construction. Each flag is tested in a fixed order, so the mask and that order together decide
 * the byte layout. Transform, data and part values go through their own writers, and enums are
 * written as 32-bit ints.
 */
using System.IO;

internal sealed class FlagsWriter : RecordWriterBase
{
	private readonly RecordFields fields;

	internal FlagsWriter(RecordFields fields)
	{
		this.fields = fields;
	}

	/// <summary>
	/// The cast assumes the record is a FieldRecord. An empty mask writes nothing.
	/// </summary>
	internal override void WriteFields(Record3 record, BinaryWriter writer)
	{
		FieldRecord fieldRecord = (FieldRecord)record;
		if ((this.fields & RecordFields.Transform) > 0)
		{
			new TransformWriter().WriteComponents(fieldRecord.GetTransform(), writer);
		}

		if ((this.fields & RecordFields.Color) > 0)
		{
			writer.Write((int)fieldRecord.GetColor());
		}

		if ((this.fields & RecordFields.SecondColor) > 0)
		{
			writer.Write((int)fieldRecord.GetSecondColor());
		}

		if ((this.fields & RecordFields.Style) > 0)
		{
			writer.Write((int)fieldRecord.GetStyle());
		}

		if ((this.fields & RecordFields.Width) > 0)
		{
			// Width and factor are written with the overload for their own type, not cast to int.
			writer.Write(fieldRecord.GetWidth());
		}

		if ((this.fields & RecordFields.StartMode) > 0)
		{
			writer.Write((int)fieldRecord.GetStartMode());
		}

		if ((this.fields & RecordFields.EndMode) > 0)
		{
			writer.Write((int)fieldRecord.GetEndMode());
		}

		if ((this.fields & RecordFields.Factor) > 0)
		{
			writer.Write(fieldRecord.GetFactor());
		}

		if ((this.fields & RecordFields.Data) > 0)
		{
			new DataRecordWriter().WriteRecord(fieldRecord.GetData(), writer);
		}

		if ((this.fields & RecordFields.Alignment) > 0)
		{
			writer.Write((int)fieldRecord.GetAlignment());
		}

		if ((this.fields & RecordFields.FirstPart) > 0)
		{
			new FirstPartWriter().WriteRecord(fieldRecord.GetFirstPart(), writer);
		}

		if ((this.fields & RecordFields.SecondPart) > 0)
		{
			new SecondPartWriter().WriteRecord(fieldRecord.GetSecondPart(), writer);
		}

		if ((this.fields & RecordFields.ThirdPart) > 0)
		{
			new ThirdPartWriter().WriteRecord(fieldRecord.GetThirdPart(), writer);
		}
	}
}
