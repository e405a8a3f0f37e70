/*
 * Turns brushes into attribute values and later into resource elements on a TaggedWriter.
 * FormatValue is called per brush: null and unhandled kinds yield one fixed string, and solid
 * brushes yield a colour string directly. Gradient, image, drawing and effect brushes are
 * registered in one of three caches, and the returned key goes into a formatted reference.
 * WriteAll then writes one resource per cached entry, gradients first, then images, then drawings,
 * so each FormatValue call that needs a resource has to come before WriteAll. GetOpacity is a
 * separate static helper.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
internal sealed class ShadingXmlWriter : ResourceWriterBase
{
	private readonly TaggedWriter writer;

	private readonly DocumentSource2 source;

	private readonly ResourceCache<Brush> gradientBrushes;

	private readonly ResourceCache<Brush> imageBrushes;

	private readonly ResourceCache<Brush> drawingBrushes;

	internal ShadingXmlWriter(DocumentSource2 source, TaggedWriter writer)
		: base(source)
	{
		this.writer = writer;
		this.source = source;
		gradientBrushes = new ResourceCache<Brush>(source, ResourceKind3.Gradient);
		imageBrushes = new ResourceCache<Brush>(source, ResourceKind3.Image);
		drawingBrushes = new ResourceCache<Brush>(source, ResourceKind3.Drawing);
	}

	internal string FormatValue(Brush brush)
	{
		if (brush == null)
		{
			return StringTable.cgza(1247103498);
		}
		string key;
		// Linear and path gradients share one cache, as do drawing and effect brushes;
		// WriteGradientResource and WriteDrawingResource split them by kind again.
		switch (brush.dfzd())
		{
		case ElementKind2.LinearGradient:
		case ElementKind2.PathGradient:
			key = gradientBrushes.fbzw(brush);
			break;
		case ElementKind2.Image:
			key = imageBrushes.fbzw(brush);
			break;
		case ElementKind2.Drawing:
		case ElementKind2.Effect:
			key = drawingBrushes.fbzw(brush);
			break;
		case ElementKind2.Solid:
			// Solid brushes need no resource: their colour goes straight into the value and
			// nothing is cached.
			return ColorFormatter.dkcw(((SolidBrush)brush).cezw());
		default:
			return StringTable.cgza(1247103498);
		}
		// The key from fbzw is also written as the first attribute of the matching resource in
		// WriteAll, which links the reference to its resource.
		return string.Format(StringTable.cgza(1247211009), key);
	}

	internal void WriteAll()
	{
		// Writes what the caches hold at call time; brushes cached after this call are not written
		// by it.
		foreach (System.Collections.Generic.KeyValuePair<string, Brush> entry in gradientBrushes)
		{
			WriteGradientResource(entry.Value, entry.Key);
		}
		foreach (System.Collections.Generic.KeyValuePair<string, Brush> entry2 in imageBrushes)
		{
			WriteImageResource(entry2.Value, entry2.Key);
		}
		foreach (System.Collections.Generic.KeyValuePair<string, Brush> entry3 in drawingBrushes)
		{
			WriteDrawingResource(entry3.Value, entry3.Key);
		}
	}

	internal static float GetOpacity(Brush brush)
	{
		// Starts at 1, which Image brushes and any kind not listed below keep.
		float num = 1f;
		if (brush != null)
		{
			switch (brush.dfzd())
			{
			case ElementKind2.Drawing:
				num = ((GraphicsContext)brush).cwpp();
				break;
			case ElementKind2.Solid:
				// For example, an azgy() of 128 gives 128 / 255, about 0.502.
				num = (float)((SolidBrush)brush).cezw().azgy() / 255f;
				break;
			case ElementKind2.LinearGradient:
			case ElementKind2.PathGradient:
			case ElementKind2.Effect:
				num = 1f;
				break;
			}
		}
		// Any result outside 0 to 1, such as a drawing's cwpp() of 1.5, is reset to 1; NaN fails
		// both tests and is returned unchanged.
		if (num < 0f || num > 1f)
		{
			num = 1f;
		}
		return num;
	}

	private void WriteImageResource(Brush brush, string key)
	{
		byte[] data = ImageEncoder.dzja((ImageDataRef)brush);
		// Image brushes pass a null transform, so WriteImageBrush never writes the matrix
		// attribute for them.
		WriteImageBrush(data, (TransformMatrix)null, key);
	}

	private void WriteDrawingResource(Brush brush, string key)
	{
		// Effect brushes are first turned into a GraphicsContext through ImageFactory.aeoa with
		// source.dftq(); drawing brushes already are one.
		GraphicsContext context = ((brush.dfzd() == ElementKind2.Effect) ? ImageFactory.aeoa((EffectElement)brush, source.dftq()) : ((GraphicsContext)brush));
		byte[] data = null;
		try
		{
			// The bitmap is disposed as soon as encoding ends, even when encoding throws.
			using (Bitmap bitmap = new Bitmap(context))
			{
				data = cevm().enma().edlj(bitmap);
			}
		}
		catch (Exception)
		{
			// Any failure while rendering or encoding is caught: the bytes from BytesHelper.abon()
			// are used instead and a warning is logged, so one failing drawing does not stop
			// WriteAll.
			data = BytesHelper.abon();
			cevm().enly(LogLevel2.Warning, StringTable.cgza(1247084945));
		}
		// The context's transform is cloned before being passed on.
		WriteImageBrush(data, context.ecdp().Clone(), key);
	}

	private void WriteImageBrush(byte[] data, TransformMatrix transform, string key)
	{
		// Both sizes come from the final bytes, not from the brush; each is written twice, once
		// per nesting level, the second time with val: true.
		ImageInfo3 info = BytesHelper.abon(data);
		writer.brdo(StringTable.cgza(1247210993));
		writer.brdp(StringTable.cgza(1247139446), key);
		writer.brdp(StringTable.cgza(1247210979), StringTable.cgza(1247210960));
		writer.brdp(StringTable.cgza(1247210939), StringTable.cgza(1247210960));
		writer.brdp(StringTable.cgza(1247031777), StringTable.cgza(1247081335));
		writer.brdp(StringTable.cgza(1247022065), StringTable.cgza(1247081335));
		writer.brdp(StringTable.cgza(1247139337), FormatHelper.agab(info.evve()));
		writer.brdp(StringTable.cgza(1247139313), FormatHelper.agab(info.evvf()));
		TransformMatrix matrix = null;
		// The matrix attribute is written only for a non-null transform whose converted form is
		// not cdpg().
		if (transform != (TransformMatrix)null)
		{
			matrix = FormatHelper.agab(transform);
		}
		if (matrix != (TransformMatrix)null && !matrix.cdpg())
		{
			writer.brdp(StringTable.cgza(1247210913), FormatHelper.agad(matrix));
		}
		// This second named brdo nests inside the first; the two argument-less brdo calls at the
		// end pair with them in reverse order.
		writer.brdo(StringTable.cgza(1247210890));
		// The data attribute is a string-table prefix followed by what cevm().enly returns for the
		// bytes.
		writer.brdp(StringTable.cgza(1247210880), StringTable.cgza(1247086518) + cevm().enly(data, (CryptoOptions)null, Size.Empty));
		writer.brdp(StringTable.cgza(1247139337), FormatHelper.agab((float)info.evve(), val: true));
		writer.brdp(StringTable.cgza(1247139313), FormatHelper.agab((float)info.evvf(), val: true));
		writer.brdo();
		writer.brdo();
	}

	private void WriteGradientResource(Brush brush, string key)
	{
		// FormatValue puts only linear and path gradients in the gradient cache, so the default
		// branch is reached only if that routing changes.
		switch (brush.dfzd())
		{
		case ElementKind2.LinearGradient:
			WriteLinearGradient(brush, key);
			break;
		case ElementKind2.PathGradient:
			WriteRadialGradient(brush, key);
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247210871));
		}
	}

	private void WriteLinearGradient(Brush brush, string key)
	{
		BrushPaint paint = (BrushPaint)brush;
		writer.brdo(StringTable.cgza(1247210820));
		writer.brdp(StringTable.cgza(1247139446), key);
		writer.brdp(StringTable.cgza(1247210799), StringTable.cgza(1247210960));
		// This writes the same string-table value that GetSpreadMethod returns for Tile, so linear
		// gradients always use that mode.
		writer.brdp(StringTable.cgza(1247210771), StringTable.cgza(1247210752));
		// The four coordinates come from the rectangle dnmf(): X and Y, then Right and Top.
		writer.brdp(StringTable.cgza(1247210739), FormatHelper.agab(paint.dnmf().X, val: true));
		writer.brdp(StringTable.cgza(1247210730), FormatHelper.agab(paint.dnmf().Y, val: true));
		writer.brdp(StringTable.cgza(1247031760), FormatHelper.agab(paint.dnmf().Right, val: true));
		writer.brdp(StringTable.cgza(1247210721), FormatHelper.agab(paint.dnmf().Top, val: true));
		if (paint.ecdp() != (TransformMatrix)null && !paint.ecdp().cdpg())
		{
			writer.brdp(StringTable.cgza(1247210712), FormatHelper.agac(paint.ecdp()));
		}
		// Without stop data the gradient gets two stops, dnmg() at offset 0 and dnmh() at offset
		// 1.
		if (paint.etyw() == null)
		{
			WriteGradientStop(paint.dnmg(), 0f);
			WriteGradientStop(paint.dnmh(), 1f);
		}
		else
		{
			foreach (GradientStop stop in paint.etyw())
			{
				WriteGradientStop(stop.bobv(), stop.bobw());
			}
		}
		writer.brdo();
	}

	private void WriteRadialGradient(Brush brush, string key)
	{
		PathElement gradient = (PathElement)brush;
		writer.brdo(StringTable.cgza(1247210688));
		writer.brdp(StringTable.cgza(1247139446), key);
		// When apiy() is true an extra attribute is written, and the same flag is passed as val to
		// every coordinate below.
		if (gradient.apiy())
		{
			writer.brdp(StringTable.cgza(1247210799), StringTable.cgza(1247210960));
		}
		writer.brdp(StringTable.cgza(1247210771), GetSpreadMethod(gradient));
		bool val = gradient.apiy();
		writer.brdp(StringTable.cgza(1247210667), FormatHelper.agab(gradient.apiu().bxfb(), val));
		writer.brdp(StringTable.cgza(1247210658), FormatHelper.agab(gradient.apiu().bxfc(), val));
		writer.brdp(StringTable.cgza(1247024161), FormatHelper.agab(gradient.apix(), val));
		writer.brdp(StringTable.cgza(1247210649), FormatHelper.agab(gradient.apiv().bxfb(), val));
		writer.brdp(StringTable.cgza(1247210640), FormatHelper.agab(gradient.apiv().bxfc(), val));
		writer.brdp(StringTable.cgza(1247037565), FormatHelper.agab(gradient.apiw(), val));
		if (gradient.ecdp() != (TransformMatrix)null && !gradient.ecdp().cdpg())
		{
			writer.brdp(StringTable.cgza(1247210712), FormatHelper.agac(gradient.ecdp()));
		}
		// Radial gradients always take their stops from etyw(), with no two-stop fallback as in
		// the linear case.
		foreach (GradientStop stop in gradient.etyw())
		{
			WriteGradientStop(stop.bobv(), stop.bobw());
		}
		writer.brdo();
	}

	private static string GetSpreadMethod(PathElement gradient)
	{
		// Tile maps to one value, any of the three flip modes to a second, and every other wrap
		// mode, Clamp included, to a third.
		switch (gradient.ecdq())
		{
		case WrapMode.Tile:
			return StringTable.cgza(1247210752);
		case WrapMode.TileFlipX:
		case WrapMode.TileFlipY:
		case WrapMode.TileFlipXY:
			return StringTable.cgza(1247210639);
		default:
			return StringTable.cgza(1247210617);
		}
	}

	private void WriteGradientStop(ColorValue color, float offset)
	{
		writer.brdo(StringTable.cgza(1247210615));
		writer.brdp(StringTable.cgza(1247210604), FormatHelper.agab(offset, val: false));
		writer.brdp(StringTable.cgza(1247210591), ColorFormatter.dkcw(color));
		// The extra attribute is written only when azgy() is below 255: 51 gives 0.2 and is
		// written, while 255 gives 1 and is skipped.
		float num = (float)color.azgy() / 255f;
		if (num >= 0f && num < 1f)
		{
			writer.brdp(StringTable.cgza(1247210574), FormatHelper.agab(num, val: false));
		}
		writer.brdo();
	}
}
