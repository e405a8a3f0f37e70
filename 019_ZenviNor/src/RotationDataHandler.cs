/*
 * Reads and writes an arc record as two single-precision angles, start then end, followed by a
 * bounds rectangle whose format depends on the arc's flag.
 */
using System.IO;

internal sealed class RotationDataHandler : HeaderCodec
{
	public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 resourceBlock)
	{
		ArcSegment2 obj = new ArcSegment2(value);
		float num = reader.ReadSingle();
		obj.SetEndAngle(reader.ReadSingle());
		// Only the start angle is wrapped into [0, 360): -30 becomes 330 and 725 becomes 5. The
		// end angle is kept as read.
		num %= 360f;
		if (num < 0f)
		{
			num = 360f + num;
		}
		obj.SetStartAngle(num);
		// Write applies the same IsFlagSet test to pick the rectangle format, so both directions
		// agree.
		if (obj.IsFlagSet())
		{
			obj.SetBounds(RectangleIO2.ReadRectangle(reader));
		}
		else
		{
			obj.SetBounds(RectangleFSerializer.ReadRectangleF(reader));
		}
		value = obj;
		return true;
	}

	public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 resourceBlock)
	{
		ArcSegment2 obj = value as ArcSegment2;
		writer.Write((float)obj.GetStartAngle());
		writer.Write((float)obj.GetEndAngle());
		if (obj.IsFlagSet())
		{
			RectangleIO2.WriteRectangle(obj.GetBounds(), writer);
		}
		else
		{
			RectangleFSerializer.WriteRectangleF(obj.GetBounds(), writer);
		}
	}
}
