/*
 * Builds a frame-anchored shape around one of two inner frames, a line shape built from a
 * GradientSource or a complex geometry built from a TextureBrush2, and writes the frame's data.
 * Each CreateShape factory builds the inner frame, hands it to a private constructor that stores
 * it and registers it with the registry, sets the bounds and then writes a "w:framePr" element
 * holding left, top, width and height, each followed by a space. WriteHeader appends a
 * "relativeHeight" dictionary with "behindDoc" set to "1" and a looked-up "locked" value after the
 * base header. ExportChildren writes the base children first and the stored frame after them.
 */
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Layout;

using System.Drawing;

internal sealed class ClipRegion : ShapeBase3
{
	/// <summary>
	/// Inner line or geometry frame, assigned once in a constructor and written last by
	/// ExportChildren.
	/// </summary>
	private readonly BlockWriter frame;

	private ClipRegion(ElementContext document, LineShape oleFrame) : base(document)
	{
		frame = oleFrame;
		GetRegistry().Register((INameProvider2)oleFrame);
	}

	private ClipRegion(ElementContext document, ComplexShapeGeometry imageFrame) : base(document)
	{
		frame = imageFrame;
		GetRegistry().Register((INameProvider2)imageFrame);
	}

	internal static ClipRegion CreateShape(ElementContext document, GradientSource shape, System.Drawing.RectangleF bounds)
	{
		LineShape oleFrame = CreateLine(document, shape);
		ClipRegion region = new ClipRegion(document, oleFrame);
		// Bounds must be set before WriteFrameProperties, which reads them back for each of the
		// four values it writes.
		region.Bounds(bounds);
		WriteFrameProperties(region);
		return region;
	}

	internal static ClipRegion CreateShape(ElementContext document, TextureBrush2 shape, System.Drawing.RectangleF bounds)
	{
		ComplexShapeGeometry imageFrame = CreateGeometry(document, shape);
		ClipRegion region = new ClipRegion(document, imageFrame);
		region.Bounds(bounds);
		WriteFrameProperties(region);
		return region;
	}

	private static void WriteFrameProperties(ClipRegion anchor)
	{
		anchor.GetWriter().BeginElement("w", "framePr");
		anchor.GetWriter().WriteFloat(anchor.Bounds().Left);
		anchor.GetWriter().WriteSpace();
		anchor.GetWriter().WriteFloat(anchor.Bounds().Top);
		anchor.GetWriter().WriteSpace();
		anchor.GetWriter().WriteFloat(anchor.Bounds().Width);
		anchor.GetWriter().WriteSpace();
		anchor.GetWriter().WriteFloat(anchor.Bounds().Height);
		anchor.GetWriter().WriteSpace();
		anchor.GetWriter().EndElement("framePr");
	}

	private static LineShape CreateLine(ElementContext document, GradientSource shape)
	{
		// Both inner-frame builders pass a default color format, the shape's transform and
		// "framePr" as the final argument.
		return new LineShape(document, RowLayoutWriter.CreateStaggered(document, shape), LineGeometry.GetStartPoint(shape), LineGeometry.GetEndPoint(shape), ColorFormat.CreateDefault(), shape.GetTransform(), "framePr");
	}

	private static ComplexShapeGeometry CreateGeometry(ElementContext document, TextureBrush2 shape)
	{
		return new ComplexShapeGeometry(document, RowLayoutWriter.CreateStaggeredFromColumns(document, shape), shape.GetFirstStop().ToPointF(), shape.GetFirstOffset().ToSingle(), shape.GetLastStop().ToPointF(), shape.GetLastOffset().ToSingle(), ColorFormat.CreateDefault(), shape.GetTransform(), "framePr");
	}

	internal override void WriteHeader(IBinaryWriter writer)
	{
		base.WriteHeader(writer);
		writer.WriteName("relativeHeight");
		writer.BeginDictionary();
		writer.WriteStringEntry("behindDoc", "1");
		writer.WriteStringEntry("locked", StringTable2.Lookup(-2076951998));
		writer.EndDictionary();
	}

	protected override void ExportChildren(IClipboardLoader context)
	{
		base.ExportChildren(context);
		frame.WriteTo(context);
	}
}
