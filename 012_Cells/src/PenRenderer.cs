/*
 * Converts System.Drawing pens, brushes, images and shapes into content-stream text written
 * through one shared NameTableBuilder. Colors, widths, caps, joins and dash arrays go through
 * PaintStateWriter, while gradient, texture, image and shape resources are created by the
 * ResourceRegistry2 factory, added to the ResourceRegistry and then referenced by cached name. The
 * grayscale flag and the context's afgw().bixz() flag both change the colors written by RenderPen
 * and RenderBrush. Every image and shape method brackets its output with SaveState and
 * RestoreState, so the matrix it applies does not leak into later drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Provides helper methods for applying <see cref="T:System.Drawing.Pen"/> and
/// <see cref="T:System.Drawing.Brush"/> settings to a content stream.
/// </summary>
/// <remarks>
/// These helpers centralize conversion of <c>System.Drawing</c> objects and
/// encapsulate logic for grayscale conversion, pattern brushes, and various
/// path operators used by the renderer.
/// </remarks>
internal sealed class PenRenderer
{
	/// <summary>
	/// When set, RenderPen and RenderBrush turn solid colors to gray with ToGrayscale before any
	/// alpha blending.
	/// </summary>
	private bool grayscale;

	[TrackedAttribute]
	private readonly ElementContext2 context;
	[TrackedAttribute]
	private readonly NameTableBuilder builder;
	[TrackedAttribute]
	private readonly ResourceRegistry2 resourceFactory;
	private readonly ResourceRegistry resources;
	private readonly PaintStateWriter stateWriter;

	/// <summary>
	/// Dash arrays in multiples of the pen width; GetDashPattern clones them before scaling so
	/// these shared arrays stay unchanged.
	/// </summary>
	private static readonly float[] SolidPattern      = new float[0];
	private static readonly float[] DashPattern = new float[] { 3f, 1f };
	private static readonly float[] DotPattern       = new float[] { 1f, 1f };
	private static readonly float[] DashDotPattern   = new float[] { 3f, 1f, 1f, 1f };
	private static readonly float[] DashDotDotPattern = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };

	internal PenRenderer(
		ElementContext2 context,
		ResourceRegistry2 resourceFactory,
		ResourceRegistry resources,
		PaintStateWriter stateWriter,
		NameTableBuilder builder)
	{
		this.context    = context;
		this.resourceFactory = resourceFactory;
		this.resources  = resources;
		this.stateWriter = stateWriter;
		this.builder = builder;
	}

	internal bool IsGrayscale()
	{
		return grayscale;
	}
	internal void SetGrayscale(bool value)
	{
		grayscale = value;
	}

	internal void RenderPen(BorderPen pen)
	{
		if (pen.PenType() == PenType.SolidColor)
		{
			Color color   = pen.PenColor();
			if (grayscale)
				color   = ToGrayscale(color);
			if (context.afgw().bixz()
			    && color.A < 255)
				color = BlendColor(color, Color.FromArgb(255, 255, 255, 255));
			stateWriter.WriteColor(color, true, builder);
		}
		else
		{
			this.RenderBrush(pen.Brush(), true);
		}
		// Negative widths are clamped to 0, and the invariant "0.####" format keeps a dot
		// separator and at most four decimals, so 1.23456 is written as "1.2346 w".
		builder.WriteOperator((pen.Width() < 0 ? 0 : pen.Width()).ToString("0.####", CultureInfo.InvariantCulture) + " w");
		int lineCap = GetLineCapCode(pen);
		stateWriter.WriteLineCap(lineCap, builder);
		int lineJoin = GetLineJoinCode(pen);
		stateWriter.WriteLineJoin(lineJoin, builder);
		// The miter limit is written only for MiterClipped; GetLineJoinCode maps both miter joins
		// to 0.
		if (pen.LineJoin() == LineJoin.MiterClipped)
		{
			builder.WriteOperator(pen.MiterLimit().ToString("0.####", CultureInfo.InvariantCulture) + " M");
		}
		if (pen.DashStyle() != DashStyle.Solid)
		{
			int dashCap = 0;
			// The dash cap replaces the line cap only when neither end has a round or square cap.
			if (lineCap == 0)
			{
				dashCap = GetDashCapCode(pen);
				stateWriter.WriteLineCap(dashCap, builder);
			}
			// A dash array is written only when the pen has a non-empty custom pattern; adjust is
			// true when a round or square cap is in effect.
			if (pen.CustomDashPattern() != null
			    && pen.CustomDashPattern().Length != 0)
			{
				float[] pattern = GetDashPattern(pen, lineCap != 0 || dashCap != 0);
				stateWriter.WriteDashPattern(pattern, pen.DashOffset(), builder);
			}
		}
	}

	internal void RenderBrush(Brush brush, bool fill)
	{
		SolidBrush           solidBrush = brush as SolidBrush;
		if (solidBrush != null)
		{
			Color color = solidBrush.Color;
			if (grayscale)
				color   = ToGrayscale(color);
			if (context.afgw().bixz()
			    && color.A < 255)
				color = BlendColor(color, Color.FromArgb(255, 255, 255, 255));
			stateWriter.WriteColor(color, fill, builder);
			return;
		}
		TextureBrush textureBrush = brush as TextureBrush;
		// Gradient-capable and texture brushes become a pattern resource referenced by name; any
		// other non-solid brush writes nothing.
		if (brush is GradientCapableBrush || textureBrush != null)
		{
			BrushPatternBase           pattern = resourceFactory.GetPattern(brush);
			resources.Add(pattern);
			stateWriter.WritePaint(StorageKind.azjh(), fill, builder);
			builder.WriteOperator(new StringBuilder(32).Append('/').Append(pattern.GetCachedName()).Append(' ').Append(fill
				                                                                                     ? StringPool.Lookup(-187831738)
				                                                                                     : StringPool.Lookup(-187831684)).ToString());
		}
	}

	internal void RenderImageBytes(byte[] data, PointF location, SizeF size, long id)
	{
		Size imageSize;
		// The image is decoded only to read its pixel size; the original bytes are passed on
		// unchanged.
		using (MemoryStream memoryStream = new MemoryStream(data))
		using (global::System.Drawing.Image image = global::System.Drawing.Image.FromStream(memoryStream))
			imageSize = image.Size;
		EncodedImage          encodedImage = new EncodedImage(data, imageSize);
		RenderElementByKey(encodedImage, location, size, id);
	}

	internal void RenderBitmap(Bitmap bitmap, PointF location, SizeF size, long id)
	{
		// The same context flag that makes colors blend over white is passed to the pixel source.
		BitmapPixelSource pixelSource = new BitmapPixelSource(bitmap, context.afgw().bixz());
		RenderElementByKey(pixelSource, location, size, id);
	}

	internal void RenderElement(PixelSource source, PointF location, SizeF size)
	{
		stateWriter.SaveState(builder);
		// Maps the unit square to the target box, flipped vertically: with location (10,20) and
		// size (100,50), point (0,0) goes to (10,70) and (1,1) to (110,20).
		Matrix  matrix = new global::System.Drawing.Drawing2D.Matrix(size.Width, 0f, 0f, -size.Height,
		                                                             location.X, location.Y + size.Height);
		stateWriter.ApplyMatrix(matrix, builder);
		// Paletted sources whose descriptor differs from azjg() are written inline; all other
		// sources go through a shared image resource.
		if (source.IsPaletted() && source.CreateDescriptor()
			    != StorageKind.azjg())
			ImageXObjectWriter.WriteInlineImage(builder, source);
		else
		{
			ImageXObjectWriter xObject = resourceFactory.GetXObjectForm(source);
			resources.Add(xObject);
			builder.WriteOperator(StringPool.Lookup(-187744852) + xObject.GetCachedName()
			                               + StringPool.Lookup(-187831736));
		}
		stateWriter.RestoreState(builder);
		matrix = null;
	}

	internal void RenderElementByKey(PixelSource source, PointF location, SizeF size, long id)
	{
		stateWriter.SaveState(builder);
		Matrix  matrix = new global::System.Drawing.Drawing2D.Matrix(size.Width, 0f, 0f, -size.Height,
		                                                             location.X, location.Y + size.Height);
		stateWriter.ApplyMatrix(matrix, builder);
		if (source.IsPaletted() && source.CreateDescriptor()
			    != StorageKind.azjg())
			ImageXObjectWriter.WriteInlineImage(builder, source);
		else
		{
			// Same as RenderElement, except the resource is looked up by the caller's id.
			ImageXObjectWriter xObject = resourceFactory.GetXObjectFormById(source, id);
			resources.Add(xObject);
			builder.WriteOperator(StringPool.Lookup(-187744852) + xObject.GetCachedName()
			                               + StringPool.Lookup(-187831736));
		}
		stateWriter.RestoreState(builder);
	}

	internal void RenderShape(XObjectResource shape, PointF location, SizeF size)
	{
		stateWriter.SaveState(builder);
		bem form  = shape as bem;
		// A bem form is scaled from its own yqj() size without flipping, so a 100x50 form drawn at
		// 200x100 gets scale factors 2 and 2; other shapes use the flipped unit-square matrix.
		Matrix   matrix = form != null
			                  ? new global::System.Drawing.Drawing2D.Matrix(size.Width
			                                                                / form.yqj().Width, 0f, 0f,
			                                                                size.Height
			                                                                / form.yqj().Height, location.X, location.Y)
			                  : new global::System.Drawing.Drawing2D.Matrix(size.Width, 0f, 0f, -size.Height,
			                                                                location.X, location.Y + size.Height);
		stateWriter.ApplyMatrix(matrix, builder);
		resources.Add(shape);
		builder.WriteOperator(StringPool.Lookup(-187744852) + shape.GetCachedName() + StringPool.Lookup(-187831736));
		stateWriter.RestoreState(builder);
	}

	/// <summary>
	/// Adds the item to the resources and references it by name, with no state save or matrix.
	/// </summary>
	internal void RenderPathItem(bem item)
	{
		resources.Add(item);
		builder.WriteOperator(StringPool.Lookup(-187744852) + item.GetCachedName() + StringPool.Lookup(-187831736));
	}

	private static int GetLineCapCode(BorderPen pen)
	{
		// The start cap takes priority; the end cap is checked only when the start cap is neither
		// square nor round, so Flat start with Round end gives 1.
		switch (pen.StartCap())
		{
			case LineCap.Square:
				return 2;
			case LineCap.Round:
				return 1;
		}
		switch (pen.EndCap())
		{
			case LineCap.Square:
				return 2;
			case LineCap.Round:
				return 1;
		}
		return 0;
	}

	private static int GetLineJoinCode(BorderPen pen)
	{
		switch (pen.LineJoin())
		{
			case LineJoin.Bevel:
				return 2;
			case LineJoin.Round:
				return 1;
			default:
				return 0;
		}
	}

	private static int GetDashCapCode(BorderPen pen)
	{
		if (pen.DashCap() == DashCap.Round)
			return 1;
		return 0;
	}

	[ToggleAttribute(true)]
	internal static float[] GetDashPattern(BorderPen pen, bool adjust)
	{
		float[]      pattern;
		switch (pen.DashStyle())
		{
			case DashStyle.Solid:
				pattern = SolidPattern;
				break;
			case DashStyle.Dash:
				pattern = DashPattern;
				break;
			case DashStyle.Dot:
				pattern = DotPattern;
				break;
			case DashStyle.DashDot:
				pattern = DashDotPattern;
				break;
			case DashStyle.DashDotDot:
				pattern = DashDotDotPattern;
				break;
			case DashStyle.Custom:
				pattern = pen.CustomDashPattern();
				break;
			default:
				throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187831726));
		}
		// Cloning keeps the static arrays and the pen's own custom array from being scaled in
		// place.
		pattern = pattern.Clone() as float[];
		ScaleDashPattern(pen, pattern, adjust);
		return pattern;
	}

	private static void ScaleDashPattern(BorderPen pen, float[] pattern, bool adjust)
	{
		// Widths below 1 scale as 1; with adjust, each dash shrinks and each gap grows by one
		// width, offsetting the length that round or square caps add to a dash. Dash {3,1} at
		// width 2 becomes {4,4} with adjust and {6,2} without.
		var          scale = Math.Max(pen.Width(), 1f);
		for (var i   = 0; i < pattern.Length; i++)
			if (IoUtil.IsOdd(i))
			{
				var                  gap = pattern[i];
				if (adjust)
					++gap;
				pattern[i] = gap * scale;
			}
			else
			{
				var                  dash = pattern[i];
				if (adjust)
					--dash;
				pattern[i] = dash * scale;
			}
	}

	internal static Color BlendColor(Color color, Color background)
	{
		// Composites over the background and returns an opaque color: alpha 128 with red 0 over
		// white gives red round(0.502*0 + 0.498*255) = 127.
		var         alpha  = color.A / 255d;
		var         inverse = 1.0 - alpha;
		var         red    = (int) Math.Round(color.R * alpha + background.R * inverse);
		var         green    = (int) Math.Round(color.G * alpha + background.G * inverse);
		var         blue   = (int) Math.Round(color.B * alpha + background.B * inverse);
		return Color.FromArgb(255, red, green, blue);
	}

	internal static Color ToGrayscale(Color color)
	{
		// Weighted luminance truncated to an int with alpha kept, so pure red (255,0,0) becomes
		// gray 76.
		int         gray = (int) (0.3 * color.R + 0.59 * color.G + 0.11 * color.B);
		return Color.FromArgb(color.A, gray, gray, gray);
	}
}
