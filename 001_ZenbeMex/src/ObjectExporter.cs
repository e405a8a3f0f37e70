/*
 * Turns fills into reference strings for an XML output and later writes the resources those
 * references point to. FormatObject returns an inline color for solid fills and a fixed lookup
 * string for null or unlisted kinds. For gradients, hatches, textures and images it takes a key
 * from one of three named collections and wraps it in a format string. WriteResources then walks
 * those collections and writes one element per entry through the shared writer, so only fills
 * present in the collections when it runs are written. Hatches and textures become image brush
 * elements with a nested image element; gradients become gradient elements with stop children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ObjectExporter : ScopedContextBase
{
	/// <summary>
	/// The same document is passed to the base class and to each collection; its tile fill is also
	/// read when image fills are written.
	/// </summary>
	internal ObjectExporter(DocumentSource3 document, IndentedXmlWriter writer) : base(document)
	{
		this.writer = writer;
		this.document = document;
		this.gradients = new NamedValueCollection<FillSource2>(document, SlotKind2.Gradient);
		this.hatches = new NamedValueCollection<FillSource2>(document, SlotKind2.Hatch);
		this.textures = new NamedValueCollection<FillSource2>(document, SlotKind2.Texture);
	}

	internal string FormatObject(FillSource2 fill)
	{
		if (fill == null)
		{
			return StringTable2.Lookup(-2076936680);
		}
		// Radial and linear gradients share one collection, as do textures and images, so the
		// writers later tell them apart by kind.
		ShapeKind2 kind = fill.GetKind();
		string text;
		switch (kind)
		{
		case ShapeKind2.RadialGradient:
		case ShapeKind2.LinearGradient:
			text = this.gradients.GetKey(fill);
			break;
		case ShapeKind2.Hatch:
			text = this.hatches.GetKey(fill);
			break;
		case ShapeKind2.Texture:
		case ShapeKind2.Image:
			text = this.textures.GetKey(fill);
			break;
		case ShapeKind2.Solid:
			return AddressFormatter.FormatColor(((SolidFill)fill).GetColor());
		default:
			return StringTable2.Lookup(-2076936680);
		}
		return string.Format(StringTable2.Lookup(-2076717779), text);
	}

	internal void WriteResources()
	{
		// Output order is all gradients, then all hatches, then all textures, whatever order
		// FormatObject met them in.
		foreach (KeyValuePair<string, FillSource2> gradientEntry in this.gradients)
		{
			this.WriteGradient(gradientEntry.Value, gradientEntry.Key);
		}
		foreach (KeyValuePair<string, FillSource2> hatchEntry in this.hatches)
		{
			this.WriteHatch(hatchEntry.Value, hatchEntry.Key);
		}
		foreach (KeyValuePair<string, FillSource2> textureEntry in this.textures)
		{
			this.WriteTexture(textureEntry.Value, textureEntry.Key);
		}
	}

	/// <summary>
	/// Yields the fill's opacity from 0 to 1: texture opacity, solid alpha over 255 (alpha 128
	/// gives about 0.502), and 1 for every other kind or for null.
	/// </summary>
	internal static float GetAlpha(FillSource2 fill)
	{
		float result = 1f;
		if (fill != null)
		{
			switch (fill.GetKind())
			{
			case ShapeKind2.Texture:
				result = ((BrushTarget)fill).GetOpacity();
				break;
			case ShapeKind2.Solid:
				result = ((SolidFill)fill).GetColor().GetAlpha() / 255f;
				break;
			default:
				result = 1f;
				break;
			}
		}
		// Values outside 0 to 1 are replaced by 1 rather than clamped, so an opacity of 1.5 gives
		// 1; NaN fails both comparisons and passes through unchanged.
		if (result < 0f || result > 1f)
		{
			result = 1f;
		}
		return result;
	}

	private void WriteHatch(FillSource2 fill, string key)
	{
		// A hatch has no transform, so null is passed and WriteImageBrush writes no transform
		// attribute.
		byte[] imageBytes = ImageEncoder2.EncodeHatch((HatchBrushData)fill);
		this.WriteImageBrush(imageBytes, null, key);
	}

	private void WriteTexture(FillSource2 fill, string key)
	{
		// Image fills are first turned into a tile brush using the document's tile fill; texture
		// fills are used as brushes directly.
		BrushTarget brush = fill.GetKind() == ShapeKind2.Image
			? BitmapFactory.CreateTileFromFill((BitmapImage)fill, this.document.GetTileFill())
			: (BrushTarget)fill;
		byte[] imageBytes = null;
		try
		{
			using (Bitmap2 bitmap = new Bitmap2(brush))
			{
				imageBytes = this.GetContext().GetImageEncoder().Encode(bitmap);
			}
		}
		catch (Exception)
		{
			// Any failure while rendering or encoding is logged as a warning and replaced by the
			// bytes from LoadProfileBytes, so the brush element is still written.
			imageBytes = ImageCodecHelper.LoadProfileBytes();
			this.GetContext().Log(LogLevel.Warning, StringTable2.Lookup(-2076958275));
		}
		this.WriteImageBrush(imageBytes, brush.GetTransform().Clone(), key);
	}

	private void WriteImageBrush(byte[] imageBytes, TransformMatrix transform, string key)
	{
		// The image bytes are decoded here only to get the width and height written on both the
		// outer and the inner element.
		ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(imageBytes);
		this.writer.WriteStartElement(StringTable2.Lookup(-2076717731));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076903949), key);
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717745), StringTable2.Lookup(-2076717700));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717721), StringTable2.Lookup(-2076717700));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076896511), StringTable2.Lookup(-2076847721));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076887426), StringTable2.Lookup(-2076847721));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076904362), DateFormatter3.Convert(imageInfo.GetWidth()));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076904322), DateFormatter3.Convert(imageInfo.GetHeight()));
		TransformMatrix matrix = null;
		// The transform is converted first and written only when the converted matrix is present
		// and is not the identity.
		if (transform != null)
		{
			matrix = DateFormatter3.Convert(transform);
		}
		if (matrix != null && !matrix.IsIdentity())
		{
			this.writer.WriteAttribute(StringTable2.Lookup(-2076717683), DateFormatter3.FormatMatrix(matrix));
		}
		this.writer.WriteStartElement(StringTable2.Lookup(-2076717642));
		// The inner element's reference is a fixed prefix plus whatever identifier StoreImage
		// returns for these bytes.
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717652), StringTable2.Lookup(-2076957806) + this.GetContext().StoreImage(imageBytes, null, Size.Empty));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076904362), DateFormatter3.Convert((float)imageInfo.GetWidth(), true));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076904322), DateFormatter3.Convert((float)imageInfo.GetHeight(), true));
		this.writer.EndElement();
		this.writer.EndElement();
	}

	private void WriteGradient(FillSource2 fill, string key)
	{
		switch (fill.GetKind())
		{
		case ShapeKind2.RadialGradient:
			this.WriteRadialGradient(fill, key);
			return;
		case ShapeKind2.LinearGradient:
			this.WriteLinearGradient(fill, key);
			return;
		default:
			// Only the two gradient kinds are handled; any other kind found in the gradients
			// collection throws.
			throw new InvalidOperationException(StringTable2.Lookup(-2076717613));
		}
	}

	private void WriteRadialGradient(FillSource2 fill, string key)
	{
		GradientSource gradient = (GradientSource)fill;
		this.writer.WriteStartElement(StringTable2.Lookup(-2076717600));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076903949), key);
		this.writer.WriteAttribute(StringTable2.Lookup(-2076718069), StringTable2.Lookup(-2076717700));
		// The spread attribute here always gets the same value GetSpreadMethod returns for
		// WrapMode.Tile.
		this.writer.WriteAttribute(StringTable2.Lookup(-2076718017), StringTable2.Lookup(-2076718036));
		// Bounds are written as X, Y, Right and Top, each converted with the flag set to true.
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717985), DateFormatter3.Convert(gradient.GetBounds().X, true));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717994), DateFormatter3.Convert(gradient.GetBounds().Y, true));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076896464), DateFormatter3.Convert(gradient.GetBounds().Right, true));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076718003), DateFormatter3.Convert(gradient.GetBounds().Top, true));
		if (gradient.GetTransform() != null && !gradient.GetTransform().IsIdentity())
		{
			this.writer.WriteAttribute(StringTable2.Lookup(-2076718012), DateFormatter3.FormatTransform(gradient.GetTransform()));
		}
		// Without an explicit stop list the gradient falls back to two stops: start color at
		// offset 0 and end color at offset 1.
		if (gradient.GetStops() == null)
		{
			this.WriteStop(gradient.GetStartColor(), 0f);
			this.WriteStop(gradient.GetEndColor(), 1f);
		}
		else
		{
			foreach (GradientStop3 stop in gradient.GetStops())
			{
				this.WriteStop(stop.GetColor(), stop.GetPosition());
			}
		}
		this.writer.EndElement();
	}

	private void WriteLinearGradient(FillSource2 fill, string key)
	{
		TextureBrush2 linearGradient = (TextureBrush2)fill;
		this.writer.WriteStartElement(StringTable2.Lookup(-2076717972));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076903949), key);
		// The units attribute is written only for absolute units, and the same flag is passed to
		// every coordinate conversion below.
		if (linearGradient.UsesAbsoluteUnits())
		{
			this.writer.WriteAttribute(StringTable2.Lookup(-2076718069), StringTable2.Lookup(-2076717700));
		}
		this.writer.WriteAttribute(StringTable2.Lookup(-2076718017), GetSpreadMethod(linearGradient));
		bool flag = linearGradient.UsesAbsoluteUnits();
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717929), DateFormatter3.Convert(linearGradient.GetStart().GetX(), flag));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717938), DateFormatter3.Convert(linearGradient.GetStart().GetY(), flag));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076887506), DateFormatter3.Convert(linearGradient.GetStartExtent(), flag));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717947), DateFormatter3.Convert(linearGradient.GetEnd().GetX(), flag));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717892), DateFormatter3.Convert(linearGradient.GetEnd().GetY(), flag));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076874083), DateFormatter3.Convert(linearGradient.GetEndExtent(), flag));
		if (linearGradient.GetTransform() != null && !linearGradient.GetTransform().IsIdentity())
		{
			this.writer.WriteAttribute(StringTable2.Lookup(-2076718012), DateFormatter3.FormatTransform(linearGradient.GetTransform()));
		}
		foreach (GradientStop3 stop in linearGradient.GetStops())
		{
			this.WriteStop(stop.GetColor(), stop.GetPosition());
		}
		this.writer.EndElement();
	}

	private static string GetSpreadMethod(TextureBrush2 linearGradient)
	{
		// Tile maps to one value, all three flip modes to a second, and Clamp or any other mode to
		// a third.
		switch (linearGradient.GetWrapMode())
		{
		case WrapMode.Tile:
			return StringTable2.Lookup(-2076718036);
		case WrapMode.TileFlipX:
		case WrapMode.TileFlipY:
		case WrapMode.TileFlipXY:
			return StringTable2.Lookup(-2076717909);
		case WrapMode.Clamp:
		default:
			return StringTable2.Lookup(-2076717915);
		}
	}

	private void WriteStop(ColorValue2 color, float offset)
	{
		this.writer.WriteStartElement(StringTable2.Lookup(-2076717869));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717880), DateFormatter3.Convert(offset, false));
		this.writer.WriteAttribute(StringTable2.Lookup(-2076717829), AddressFormatter.FormatColor(color));
		// Opacity is written only when alpha over 255 lies from 0 up to but not including 1: alpha
		// 64 writes about 0.251, alpha 255 writes nothing.
		float num = color.GetAlpha() / 255f;
		if (num >= 0f && num < 1f)
		{
			this.writer.WriteAttribute(StringTable2.Lookup(-2076717846), DateFormatter3.Convert(num, false));
		}
		this.writer.EndElement();
	}

	private readonly IndentedXmlWriter writer;

	private readonly DocumentSource3 document;

	private readonly NamedValueCollection<FillSource2> gradients;

	private readonly NamedValueCollection<FillSource2> hatches;

	private readonly NamedValueCollection<FillSource2> textures;
}
