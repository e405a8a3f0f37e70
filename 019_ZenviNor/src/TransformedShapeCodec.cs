/*
 * Reads and writes a LayoutSettings2 entry as an int, two floats and a rectangle whose format
 * GetEnabled selects. Write must keep Read's field order.
 */
using System.IO;

internal sealed class TransformedShapeCodec : HeaderCodec
{
	public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
	{
		LayoutSettings2 settings = new LayoutSettings2(entity);
		settings.SetLayerIndex(reader.ReadInt32());
		float angle = reader.ReadSingle();
		settings.SetScale(reader.ReadSingle());
		// Folds the angle into [0, 360): -90 stays -90 after % and becomes 270, while 725 becomes
		// 5.
		angle %= 360f;
		if (angle < 0f)
		{
			angle = 360f + angle;
		}
		settings.SetBorderWidth(angle);
		// GetEnabled comes from settings built from the incoming entity, before any bounds are
		// read.
		if (settings.GetEnabled())
		{
			settings.SetBounds(RectangleIO2.ReadRectangle(reader));
		}
		else
		{
			settings.SetBounds(RectangleFSerializer.ReadRectangleF(reader));
		}
		entity = settings;
		return true;
	}

	public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
	{
		if (!(entity is LayoutSettings2 settings))
		{
			return;
		}
		writer.Write(settings.GetLayerIndex());
		writer.Write((float)settings.GetBorderWidth());
		writer.Write((float)settings.GetScale());
		if (settings.GetEnabled())
		{
			RectangleIO2.WriteRectangle(settings.GetBounds(), writer);
		}
		else
		{
			RectangleFSerializer.WriteRectangleF(settings.GetBounds(), writer);
		}
	}
}
