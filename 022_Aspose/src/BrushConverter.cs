/*
 * Converts the library's own brush descriptions into System.Drawing brushes for GDI+ drawing.
 * CreateBrush dispatches on the brush kind and each helper builds the matching GDI+ object,
 * converting colors through ahfv() and copying the transform and wrap mode. Gradient helpers add
 * an optional Blend and ColorBlend, and the texture helper decodes the image bytes and applies a
 * color remap table and an opacity matrix first. Each call returns a new disposable GDI+ brush.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal static class BrushConverter {

	public static System.Drawing.Brush CreateBrush(
		BrushBase brush
	) {
		// Any brush kind other than these five throws InvalidOperationException.
		switch (brush.GetBrushType()) {
			case BrushKind.Solid:
				return CreateSolidBrush((SolidFillBrush)brush);
			case BrushKind.Hatch:
				return CreateHatchBrush((HatchBrushData)brush);
			case BrushKind.Texture:
				return CreateTextureBrush((ImageFill)brush);
			case BrushKind.LinearGradient:
				return CreateLinearGradientBrush((GradientBrush)(object)brush);
			case BrushKind.PathGradient:
				return CreatePathGradientBrush((PathGradientBrush2)(object)brush);
			default:
				throw new InvalidOperationException(StringTable.DecodeString(2109571096));
		}
	}

	private static System.Drawing.Brush CreatePathGradientBrush(
		PathGradientBrush2 brush
	) {
		PathGeometry geometry = new PathGeometry();
		brush.iti().jpx(geometry);
		// The outline comes from the brush's iti() object, written into a fresh PathGeometry and
		// handed to the GDI+ constructor through wuu().
		System.Drawing.Drawing2D.PathGradientBrush result = new System.Drawing.Drawing2D.PathGradientBrush(geometry.wuu());
		// Center and surround colors are set only when present; otherwise GDI+ keeps its defaults.
		if (brush.aphg() != null) {
			result.CenterColor = brush.aphg().ahfv();
		}
		result.CenterPoint = brush.aphh();
		if (brush.aphi() != null) {
			result.SurroundColors = ColorConverter.ToDrawingColors(brush.aphi());
		}
		result.Transform = TransformSerializer.ToGdiMatrix(brush.lha());
		result.WrapMode = brush.apuj();
		if (brush.adnw() != null) {
			result.Blend = CreateBlend((GradientData)brush);
		}
		if (brush.adnv() != null) {
			result.InterpolationColors = CreateColorBlend((GradientData)brush, true);
		}
		return result;
	}

	private static System.Drawing.Brush CreateLinearGradientBrush(
		GradientBrush brush
	) {
		System.Drawing.Drawing2D.LinearGradientBrush result;
		// PointF.IsEmpty is true only at (0,0), so a gradient whose start or end point is the
		// origin falls back to the rectangle-and-angle constructor.
		if (!brush.auge().IsEmpty && !brush.augf().IsEmpty) {
			result = new System.Drawing.Drawing2D.LinearGradientBrush(brush.auge(), brush.augf(), brush.augb().ahfv(), brush.ahlw().ahfv());
		}
		else {
			result = new System.Drawing.Drawing2D.LinearGradientBrush(brush.ahlv(), brush.augb().ahfv(), brush.ahlw().ahfv(), (float)brush.augd(), brush.augc());
		}
		result.Transform = TransformSerializer.ToGdiMatrix(brush.lha());
		result.WrapMode = brush.apuj();
		if (brush.adnw() != null) {
			result.Blend = CreateBlend((GradientData)brush);
		}
		if (brush.adnv() != null) {
			result.InterpolationColors = CreateColorBlend((GradientData)brush, false);
		}
		return result;
	}

	private static System.Drawing.Drawing2D.ColorBlend CreateColorBlend(
		GradientData data,
		bool isPathGradient
	) {
		int count = data.adnv().Length;
		System.Drawing.Color[] colors;
		int i;
		int index = 0;
		float[] positions;
		System.Drawing.Drawing2D.ColorBlend blend;
		// GDI+ needs a ColorBlend to start at position 0 and end at 1, so a missing end stop is
		// added by repeating the nearest color. Example: stops at 0.2 and 0.7 give colors [c0, c0,
		// c1, c1] and positions [0, 0.2, 0.7, 1]; no stops give empty arrays.
		bool needsStart = count > 0 && data.adnv()[0].aqto() != 0f;
		bool needsEnd = count > 0 && data.adnv()[count - 1].aqto() != 1f;
		if (needsStart) {
			count++;
			// Real stops are then written from index 1, leaving slot 0 for the padding.
			index = 1;
		}
		if (needsEnd) {
			count++;
		}
		colors = new System.Drawing.Color[count];
		positions = new float[count];
		for (i = 0; i < data.adnv().Length; i++) {
			colors[index] = data.adnv()[i].pus().ahfv();
			positions[index++] = data.adnv()[i].aqto();
		}
		if (needsStart) {
			colors[0] = colors[1];
			positions[0] = 0f;
		}
		if (needsEnd && count >= 2) {
			colors[count - 1] = colors[count - 2];
			positions[count - 1] = 1f;
		}
		blend = new System.Drawing.Drawing2D.ColorBlend();
		blend.Colors = colors;
		blend.Positions = positions;
		return blend;
	}

	private static System.Drawing.Drawing2D.Blend CreateBlend(
		GradientData data
	) {
		System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend();
		// Factors and positions are assigned as given; their lengths are not compared here.
		blend.Factors = data.adnw();
		blend.Positions = data.atka();
		return blend;
	}

	private static System.Drawing.Brush CreateTextureBrush(
		ImageFill fill
	) {
		// The attributes and the decoded image are both disposed once the TextureBrush has been
		// built from them.
		using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes()) {
			ApplyRemapTable(fill, attributes);
			ApplyOpacity(fill, attributes);
			using (Image image = Image.FromStream(new MemoryStream(fill.nmr()))) {
				RectangleF bounds = GetSourceRectangle(fill, image);
				System.Drawing.TextureBrush brush = new System.Drawing.TextureBrush(image, bounds, attributes);
				brush.Transform = TransformSerializer.ToGdiMatrix(fill.lha());
				brush.WrapMode = fill.apuj();
				return brush;
			}
		}
	}

	private static void ApplyRemapTable(
		ImageFill fill,
		System.Drawing.Imaging.ImageAttributes attributes
	) {
		if (fill.aqhb() == null) {
			return;
		}
		// Entries are read in pairs, old color then new; with five entries two maps are built and
		// the fifth is dropped by the integer division.
		System.Drawing.Imaging.ColorMap[] maps = new System.Drawing.Imaging.ColorMap[fill.aqhb().Length / 2];
		for (int i = 0; i < maps.Length; i++) {
			System.Drawing.Imaging.ColorMap map = new System.Drawing.Imaging.ColorMap();
			map.OldColor = fill.aqhb()[i * 2].ahfv();
			map.NewColor = fill.aqhb()[i * 2 + 1].ahfv();
			maps[i] = map;
		}
		attributes.SetRemapTable(maps);
	}

	private static void ApplyOpacity(
		ImageFill fill,
		ImageAttributes attributes
	) {
		// float.MinValue marks no opacity; any other value scales alpha through element [3,3] of
		// an identity matrix, so 0.5 halves each pixel's alpha.
		if (fill.aqha() == float.MinValue) {
			return;
		}
		ColorMatrix matrix = new ColorMatrix();
		matrix[3, 3] = fill.aqha();
		attributes.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
	}

	private static RectangleF GetSourceRectangle(
		ImageFill fill,
		Image image
	) {
		// An empty rectangle selects the whole image, e.g. 0, 0, 64, 32 for a decoded 64x32 image.
		if (!(fill.aqhc() == System.Drawing.RectangleF.Empty)) {
			return fill.aqhc();
		}
		return new RectangleF(0f, 0f, (float)image.Width, (float)image.Height);
	}

	private static System.Drawing.Brush CreateHatchBrush(
		HatchBrushData data
	) {
		return new System.Drawing.Drawing2D.HatchBrush(data.zof(), data.asph().ahfv(), data.zog().ahfv());
	}

	private static System.Drawing.Brush CreateSolidBrush(
		SolidFillBrush fill
	) {
		return new System.Drawing.SolidBrush(fill.GetBrush().ahfv());
	}
}
