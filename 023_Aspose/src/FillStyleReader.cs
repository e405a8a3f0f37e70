/*
 * Reads a brush record: a 16-bit style, a bounds entry, then a 16-bit hatch value that is checked
 * and stored only for hatched brushes.
 */
using System;
using System.IO;

internal sealed class FillStyleReader : ReaderBase2
{
	internal override Record4 Read(BinaryReader reader)
	{
		BrushObject brush = new BrushObject();
		ushort styleRaw = reader.ReadUInt16();
		if (Enum.IsDefined(typeof(BrushStyle), styleRaw)) 
			brush.d((BrushStyle)styleRaw);
		else
			throw new PlatformException(ResourceStrings.GetString(-1405800388));
		brush.d((BoundsRecord)new ByteQuadReader().ReadEntry(reader));
		// Read for every style so the reader always moves past this field, even when the value is
		// ignored.
		ushort hatchType = reader.ReadUInt16();
		if (brush.d() == BrushStyle.BS_HATCHED)
		{
			if (Enum.IsDefined(typeof(HatchStyle2), hatchType))
				brush.d((HatchStyle2)hatchType);
			else
				throw new PlatformException(ResourceStrings.GetString(-1405800352));
		}
		return brush;
	}
}
