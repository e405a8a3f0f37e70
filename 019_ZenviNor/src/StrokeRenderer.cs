/*
 * Writes strokes, fills and images to a PayloadWriter6 through the context's link object,
 * registering patterns and image data in a resource cache. WriteStroke first writes the pen's path
 * brush as a line fill, then its width, line cap and line join, a miter limit when needed, and,
 * for a pen that is not solid, a dash pattern. Solid fills go out as a color; every other brush
 * becomes a cached pattern resource referenced by its label. Each image method brackets a
 * placement transform and a resource reference between cjef and cjeg.
 */
using System;

internal sealed class StrokeRenderer
{
	private readonly ConversionContext context;

	private readonly PayloadWriter6 writer;

	private readonly ResourceCache4 resources;

	/// <summary>
	/// These arrays are shared by every instance; GetDashArray works on a copy, so adjusting a
	/// pattern never alters them.
	/// </summary>
	private static readonly float[] solidPattern;

	private static readonly float[] dashPattern;

	private static readonly float[] dotPattern;

	private static readonly float[] dashDotPattern;

	private static readonly float[] dashDotDotPattern;

	internal StrokeRenderer(ConversionContext context, ResourceCache4 resources, PayloadWriter6 writer)
	{
		this.context = context;
		this.resources = resources;
		this.writer = writer;
	}

	static StrokeRenderer()
	{
		solidPattern = new float[0];
		dashPattern = new float[2] { 3f, 1f };
		dotPattern = new float[2] { 1f, 1f };
		dashDotPattern = new float[4] { 3f, 1f, 1f, 1f };
		dashDotDotPattern = new float[6] { 3f, 1f, 1f, 1f, 1f, 1f };
	}

	internal void WriteStroke(PenSettings pen)
	{
		// The pen's path brush is written as a line fill with no pattern transform.
		WriteFill(pen.GetPath(), true, null);
		context.GetLink().cjep(pen.GetWidth(), writer);
		int lineCap = GetLineCap(pen);
		context.GetLink().cjeq(lineCap, writer);
		int lineJoin = GetLineJoin(pen);
		context.GetLink().cjer(lineJoin, writer);
		// MiterClipped falls to join 0 in GetLineJoin, and only in that case is the miter limit
		// written.
		if (pen.GetCustomEndCap() == LineJoinStyle.MiterClipped)
		{
			context.GetLink().cjes(pen.GetMiterLimit(), writer);
		}
		// Solid pens need no dash pattern and stop here.
		if (pen.GetDashStyle() == LineDashStyle.Solid)
		{
			return;
		}
		int dashCap = 0;
		// When neither end cap is square or round, the dash cap is written through cjeq a second
		// time. For example, flat end caps with a Round arc style write 0 and then 1, and hasCaps
		// becomes true.
		if (lineCap == 0)
		{
			dashCap = GetDashCap(pen);
			context.GetLink().cjeq(dashCap, writer);
		}
		WriteDashPattern(GetDashArray(pen, lineCap != 0 || dashCap != 0), pen.GetAlignment(), writer);
	}

	private static void WriteDashPattern(float[] pattern, float phase, PayloadWriter6 output)
	{
		output.WriteSingles(pattern);
		output.WriteFieldName(ResourceStrings2.GetString(-923334665));
		output.WriteFieldName(PdfWriter.FormatFloat(phase));
		output.WriteFieldName(ResourceStrings2.GetString(-922785877));
	}

	internal void WriteFill(Brush3 brush, bool isLine, Transform2 transform)
	{
		// Kind 0 is cast to SolidFill, so a brush of kind 0 that is not a SolidFill throws
		// InvalidCastException.
		if ((int)brush.GetKind() == 0)
		{
			WriteSolidFill((SolidFill)brush, isLine);
			return;
		}
		// Patterns are cached with their transform, and the label is written with a suffix that
		// differs for lines and fills.
		BrushConverterBase pattern = resources.GetOrAddPatternResource(brush, transform);
		context.GetLink().cjej(SortOrder.GetUnnamed(), isLine, writer);
		writer.WriteNamedValueWithPrefix(ResourceStrings2.GetString(-922786228), pattern.GetLabel(), isLine ? ResourceStrings2.GetString(-922785913) : ResourceStrings2.GetString(-922785871));
	}

	private void WriteSolidFill(SolidFill fill, bool isLine)
	{
		ArgbColor3 value = fill.GetShape();
		// A partly transparent color is passed through Blend with opaque white only when the
		// context is enabled; otherwise it goes out unchanged.
		if (context.IsEnabled() && fill.GetShape().Alpha() < 255)
		{
			value = ArgbColor3.Blend(value, new ArgbColor3(255, 255, 255, 255));
		}
		context.GetLink().cjek(value, isLine, writer);
	}

	internal void WriteBitmap(byte[] data, Margins4 margins, FloatRect bounds, ColorRange colorRange, bool flipY, BitmapTexture texture)
	{
		context.GetLink().cjef(writer);
		Transform2 value;
		// Flipping negates the height and shifts the origin up by one height: bounds x=10, y=20,
		// w=100, h=50 give (100, 0, 0, -50, 10, 70).
		if (flipY)
		{
			value = new Transform2(bounds.GetWidth(), 0.0, 0.0, 0.0 - bounds.GetHeight(), bounds.GetX(), bounds.GetY() + bounds.GetHeight());
		}
		else
		{
			value = new Transform2(bounds.GetWidth(), 0.0, 0.0, bounds.GetHeight(), bounds.GetX(), bounds.GetY());
		}
		context.GetLink().cjeh(value, writer);
		RasterDataEncoder encoder = resources.eioe(data, margins, colorRange, texture);
		writer.WriteNamedValue(ResourceStrings2.GetString(-922785907), encoder.GetLabel());
		context.GetLink().cjeg(writer);
	}

	/// <summary>
	/// This overload matches the one above and differs only in the data it passes to eioe.
	/// </summary>
	internal void WriteBitmap(byte[][] data, Margins4 margins, FloatRect bounds, ColorRange colorRange, bool flipY, BitmapTexture texture)
	{
		context.GetLink().cjef(writer);
		Transform2 value;
		if (flipY)
		{
			value = new Transform2(bounds.GetWidth(), 0.0, 0.0, 0.0 - bounds.GetHeight(), bounds.GetX(), bounds.GetY() + bounds.GetHeight());
		}
		else
		{
			value = new Transform2(bounds.GetWidth(), 0.0, 0.0, bounds.GetHeight(), bounds.GetX(), bounds.GetY());
		}
		context.GetLink().cjeh(value, writer);
		RasterDataEncoder encoder = resources.eioe(data, margins, colorRange, texture);
		writer.WriteNamedValue(ResourceStrings2.GetString(-922785907), encoder.GetLabel());
		context.GetLink().cjeg(writer);
	}

	internal void WriteImageStream(int id, PixelPoint pixelSize, FloatPoint size, Action<System.IO.Stream> writeData, Action<System.IO.Stream> writeMask)
	{
		context.GetLink().cjef(writer);
		// Image streams are always flipped and placed at the origin: size (40, 30) gives (40, 0,
		// 0, -30, 0, 30).
		Transform2 value = new Transform2(size.GetX(), 0.0, 0.0, 0.0 - size.GetY(), 0.0, size.GetY());
		context.GetLink().cjeh(value, writer);
		DocumentInfoWriter info = resources.eiof(id, pixelSize, writeData, writeMask);
		writer.WriteNamedValue(ResourceStrings2.GetString(-922785907), info.GetLabel());
		context.GetLink().cjeg(writer);
	}

	private static int GetLineCap(PenSettings pen)
	{
		// The start cap is checked first, and the end cap only when the start cap is neither
		// square nor round: a flat start with a round end gives 1, and a square start with a round
		// end gives 2.
		switch (pen.GetStartCap())
		{
		case LineCap3.Square:
			return 2;
		case LineCap3.Round:
			return 1;
		}
		switch (pen.GetEndCap())
		{
		case LineCap3.Square:
			return 2;
		case LineCap3.Round:
			return 1;
		default:
			return 0;
		}
	}

	private static int GetLineJoin(PenSettings pen)
	{
		// Only Bevel and Round have their own codes; every other style, miter included, gives 0.
		return pen.GetCustomEndCap() switch
		{
			LineJoinStyle.Bevel => 2, 
			LineJoinStyle.Round => 1, 
			_ => 0, 
		};
	}

	private static int GetDashCap(PenSettings pen)
	{
		PenSettings settings = pen;
		if (settings.GetPen() == ArcStyle.Round)
		{
			return 1;
		}
		return 0;
	}

	private static float[] GetDashArray(PenSettings pen, bool hasCaps)
	{
		// A custom style uses the pen's own pattern, and an unknown style throws.
		float[] array = pen.GetDashStyle() switch
		{
			LineDashStyle.Solid => solidPattern, 
			LineDashStyle.Dash => dashPattern, 
			LineDashStyle.Dot => dotPattern, 
			LineDashStyle.DashDot => dashDotPattern, 
			LineDashStyle.DashDotDot => dashDotDotPattern, 
			LineDashStyle.Custom => pen.GetDashPattern(), 
			_ => throw new InvalidOperationException(ResourceStrings2.GetString(-923574743)), 
		};
		// The copy keeps both the static arrays and the pen's own pattern untouched.
		float[] array2 = (float[])array.Clone();
		AdjustDashArray(pen, array2, hasCaps);
		return array2;
	}

	private static void AdjustDashArray(PenSettings pen, float[] pattern, bool hasCaps)
	{
	}
}
