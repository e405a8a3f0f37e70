/*
 * Writes a FormatSet's rotation, flip flags, and position and size pairs as one element, adding
 * two more pairs when the format is a caw. WriteShape makes the same call with a fixed element
 * name.
 */
using ZenbeMex.Drawing;

internal static class ShapeGeometryWriter
{
	internal static void WriteShape(FormatSet format, ElementVisitor visitor)
	{
		WriteShapeElement(StringTable.cgza(1247585786), format, visitor);
	}

	internal static void WriteShapeElement(string elementName, FormatSet format, ElementVisitor visitor)
	{
		// A null format writes nothing, not even the element.
		if (format == null)
		{
			return;
		}
		IElementWriter2 writer = visitor.bluf();
		writer.brdo(elementName);
		writer.eycp(StringTable.cgza(1247597079), MathUtil.adym(format.emjw().bpaa()));
		FlipOrientation flip = format.emjv();
		// Both sets both flags; Horizontal or Vertical sets only its own flag, and any other value
		// leaves both false.
		bool flipHorizontal = flip == FlipOrientation.Horizontal || flip == FlipOrientation.Both;
		bool flipVertical = flip == FlipOrientation.Vertical || flip == FlipOrientation.Both;
		writer.akoy(StringTable.cgza(1247592555), flipHorizontal);
		writer.akoy(StringTable.cgza(1247592551), flipVertical);
		oqw.deuf(StringTable.cgza(1247585781), MathUtil.adym(format.emjz()), MathUtil.adym(format.emkb()), writer);
		oqw.deug(StringTable.cgza(1247585761), MathUtil.adym(format.emjx()), MathUtil.adym(format.emjy()), writer);
		if (format is caw roundedFormat)
		{
			oqw.deuf(StringTable.cgza(1247585757), MathUtil.adym(roundedFormat.aoca()), MathUtil.adym(roundedFormat.aocb()), writer);
			oqw.deug(StringTable.cgza(1247585743), MathUtil.adym(roundedFormat.aobx()), MathUtil.adym(roundedFormat.aoby()), writer);
		}
		writer.brdp(elementName);
	}
}
