/*
 * Reads and writes object style properties in binary. The layout is item index, fill style as
 * Int32, a RectangleF secondary bounds, then the primary bounds.
 */
using System.IO;

internal sealed class ObjectDataSerializer : HeaderCodec
{
	public override bool Read(ref CadEntityFlags A_0, BinaryReader A_1, DecoderTables3 A_2)
	{
		ObjectStyleProperties properties = new ObjectStyleProperties(A_0);
		properties.SetItemIndex(A_1.ReadInt32());
		properties.SetFillStyle((RecordKind4)A_1.ReadInt32());
		properties.SetSecondaryBounds(RectangleFSerializer.ReadRectangleF(A_1));
		// Read and Write must take the same branch. When enabled, the primary bounds use the
		// integer Rectangle form; otherwise they use RectangleF, so the byte layout differs.
		if (properties.IsEnabled())
		{
			properties.SetPrimaryBounds(RectangleIO2.ReadRectangle(A_1));
		}
		else
		{
			properties.SetPrimaryBounds(RectangleFSerializer.ReadRectangleF(A_1));
		}
		A_0 = properties;
		return true;
	}

	public override void Write(CadEntityFlags A_0, BinaryWriter A_1, ResourceHolder7 A_2)
	{
		// Write expects an ObjectStyleProperties; any other flag type gives null here.
		ObjectStyleProperties properties = A_0 as ObjectStyleProperties;
		A_1.Write(properties.GetItemIndex());
		A_1.Write((int)properties.GetFillStyle());
		RectangleFSerializer.WriteRectangleF(properties.GetSecondaryBounds(), A_1);
		if (properties.IsEnabled())
		{
			RectangleIO2.WriteRectangle(properties.GetPrimaryBounds(), A_1);
		}
		else
		{
			RectangleFSerializer.WriteRectangleF(properties.GetPrimaryBounds(), A_1);
		}
	}
}
