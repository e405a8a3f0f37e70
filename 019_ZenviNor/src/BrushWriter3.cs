/*
 * Serialises a brush definition as its coded handle, then its brush type as a uint, then a
 * type-specific body written by a separate writer chosen from that type.
 */
using System.IO;

internal sealed class BrushWriter3 : BinaryWritableBase
{
	private readonly int length;

	internal BrushWriter3(int length)
	{
		this.length = length;
	}

	internal override void WriteTo(KindedBase obj, BinaryWriter writer)
	{
		BrushDefinition brush = (BrushDefinition)obj;
		ArrayWriters2.WriteCodedValue(brush.GetHandle(), writer);
		writer.Write((uint)brush.BrushType());
		// The constructor length minus 8 is used only by the texture-fill writer, so a length of
		// 40 gives it 32. A brush type not listed in the switch writes only the two header values.
		int remainingLength = length - 8;
		switch (brush.BrushType())
		{
		case BrushType2.BrushTypeSolidColor:
			new EntityRecordWriter2().WriteTo(brush.Pattern(), writer);
			break;
		case BrushType2.BrushTypeHatchFill:
			new BinaryWriterSerializer2().WriteTo(brush.Pattern(), writer);
			break;
		case BrushType2.BrushTypeTextureFill:
			new SizedRecordWriter4(remainingLength).WriteTo(brush.Pattern(), writer);
			break;
		case BrushType2.BrushTypePathGradient:
			new FillEntityWriter().WriteTo(brush.Pattern(), writer);
			break;
		case BrushType2.BrushTypeLinearGradient:
			new ObjectRecordWriter4().WriteTo(brush.Pattern(), writer);
			break;
		}
	}
}
