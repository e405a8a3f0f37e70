/*
 * Converts a fill description into a disposable native brush. It reads the fill's kind and casts
 * the fill to the matching type, then builds a solid, hatch, texture, linear-gradient or
 * path-gradient brush. The two gradient builders share helpers for blend factors and colour stops.
 * The texture builder prepares image attributes (a colour remap and an optional opacity matrix)
 * before it opens the pixel data as an image.
 */
using System;
using System.IO;

internal static class BrushConverter2
{
	/// <summary>
	/// Each handled kind casts the brush to the type that goes with it, so a kind whose object is
	/// of another type fails with an InvalidCastException.
	/// </summary>
	public static DisposableResource CreateBrush(Brush3 brush)
	{
		switch (brush.GetKind())
		{
		default:
			break;
		case BrushType3.Solid:
			return CreateSolidBrush((SolidFill)brush);
		case BrushType3.Hatch:
			return CreateHatchBrush((HatchEntityAdapter)brush);
		case BrushType3.Texture:
			return CreateTextureBrush((TextureData)brush);
		case BrushType3.LinearGradient:
			return CreateLinearGradientBrush((LinearGradientFill)brush);
		case BrushType3.PathGradient:
			return CreatePathGradientBrush((PathGradientFill)brush);
		}
		// A kind outside the five handled cases falls through the switch and ends here.
		throw new InvalidOperationException(ResourceStrings2.GetString(-923698267));
	}

	private static DisposableResource CreatePathGradientBrush(PathGradientFill fill)
	{
		// The gradient's outline is replayed into a recorder, and the brush is built from what was
		// recorded before colours, focus point and transform are applied.
		PathRecorder2 recorder = new PathRecorder2();
		fill.GetPathData().Visit(recorder);
		PathGradientBrush result = new PathGradientBrush(recorder.GetRecorder());
		if (fill.GetCenterColor() != null)
		{
			result.SetCenterColor(fill.GetCenterColor().ToNativeColor());
		}
		result.SetCenterPoint(fill.GetFocusPoint());
		if (fill.GetSurroundColors() != null)
		{
			result.SetSurroundColors(ResultConverter2.ToResults(fill.GetSurroundColors()));
		}
		result.SetPath(TransformHexConverter.ToMatrix(fill.GetTransform()));
		result.SetWrapMode(fill.GetOwner());
		if (fill.GetOffsets() != null)
		{
			result.SetBlend(CreateBlend(fill));
		}
		if (fill.GetSegments() != null)
		{
			result.SetInterpolationColors(CreateInterpolationColors(fill, true));
		}
		return result;
	}

	private static DisposableResource CreateLinearGradientBrush(LinearGradientFill fill)
	{
		// A zero start or end point selects the bounds-and-angle constructor; only when both
		// points are non-zero is the gradient drawn from start point to end point.
		ShapePath result = ((fill.GetStartPoint().IsZero() || fill.GetEndPoint().IsZero()) ? new ShapePath(fill.GetBounds(), fill.GetStartColor().ToNativeColor(), fill.GetEndColor().ToNativeColor(), fill.GetAngle(), fill.IsReversed()) : new ShapePath(fill.GetStartPoint(), fill.GetEndPoint(), fill.GetStartColor().ToNativeColor(), fill.GetEndColor().ToNativeColor()));
		result.SetTransform(TransformHexConverter.ToMatrix(fill.GetTransform()));
		result.SetStyle(fill.GetOwner());
		if (fill.GetOffsets() != null)
		{
			result.SetMatrix(CreateBlend(fill));
		}
		if (fill.GetSegments() != null)
		{
			result.SetClip(CreateInterpolationColors(fill, false));
		}
		return result;
	}

	private static SampleBuffers CreateInterpolationColors(SegmentCollectionBase gradient, bool isPathGradient)
	{
		// Stops are padded so they span 0 to 1. For example, segments at 0.2 (red) and 0.8 (blue)
		// give count 4 and positions [0, 0.2, 0.8, 1] with colours [red, red, blue, blue]. With no
		// segments, both arrays are empty.
		int count = gradient.GetSegments().Length;
		int index = 0;
		bool needsStart = count > 0 && gradient.GetSegments()[0].GetPosition() != 0f;
		bool needsEnd = count > 0 && gradient.GetSegments()[count - 1].GetPosition() != 1f;
		if (needsStart)
		{
			count++;
			// The copy loop starts writing at slot 1, which leaves slot 0 free for the padded
			// start stop.
			index = 1;
		}
		if (needsEnd)
		{
			count++;
		}
		Color2[] colors = new Color2[count];
		float[] positions = new float[count];
		for (int i = 0; i < gradient.GetSegments().Length; i++)
		{
			colors[index] = gradient.GetSegments()[i].GetColor().ToNativeColor();
			positions[index++] = gradient.GetSegments()[i].GetPosition();
		}
		if (needsStart)
		{
			// The padded end stops reuse the colours of the stops next to them, so the ends are
			// flat extensions.
			colors[0] = colors[1];
			positions[0] = 0f;
		}
		if (needsEnd && count >= 2)
		{
			colors[count - 1] = colors[count - 2];
			positions[count - 1] = 1f;
		}
		SampleBuffers result = new SampleBuffers();
		result.SetNodeArray(colors);
		result.SetWeightArray(positions);
		return result;
	}

	private static FloatPairBuffer CreateBlend(SegmentCollectionBase gradient)
	{
		FloatPairBuffer blend = new FloatPairBuffer();
		blend.SetPrimary(gradient.GetOffsets());
		blend.SetSecondary(gradient.GetScales());
		return blend;
	}

	private static DisposableResource CreateTextureBrush(TextureData texture)
	{
		GraphicsState2 attributes = new GraphicsState2();
		ApplyColorMap(texture, attributes);
		ApplyOpacity(texture, attributes);
		Canvas2 image = Canvas2.OpenStream(new MemoryStream(texture.GetPixelData()));
		RasterLayer result = new RasterLayer(image, GetTextureBounds(texture, image), attributes);
		result.SetCommands(TransformHexConverter.ToMatrix(texture.GetTransform()));
		result.SetTile(texture.GetOwner());
		return result;
	}

	private static void ApplyColorMap(TextureData texture, GraphicsState2 attributes)
	{
		if (texture.GetMipLevels() != null)
		{
			// Entries are read as consecutive (from, to) colour pairs, and integer division drops
			// an odd trailing entry: 5 entries give 2 pairs.
			ItemPair3[] pairs = new ItemPair3[texture.GetMipLevels().Length / 2];
			for (int i = 0; i < pairs.Length; i++)
			{
				ItemPair3 pair = new ItemPair3();
				pair.SetPrimaryItem(texture.GetMipLevels()[i * 2].ToNativeColor());
				pair.SetSecondaryItem(texture.GetMipLevels()[i * 2 + 1].ToNativeColor());
				pairs[i] = pair;
			}
			attributes.SetStops(pairs);
		}
	}

	private static void ApplyOpacity(TextureData texture, GraphicsState2 attributes)
	{
		// float.MinValue marks an unset value, and then no matrix is attached at all.
		if (!(texture.GetMinimumValue() == float.MinValue))
		{
			Matrix5 matrix = new Matrix5();
			matrix[3, 3] = texture.GetMinimumValue();
			attributes.SetBrush(matrix, BlendMode2.Default, NativeLayer.Bitmap);
		}
	}

	private static FloatRect GetTextureBounds(TextureData texture, Canvas2 image)
	{
		// An empty rectangle means the whole image, from (0, 0) to its width and height.
		if (texture.GetSampleFormat() == FloatRect.Empty)
		{
			float x = 0f;
			float y = 0f;
			return new FloatRect(x, y, image.GetWidth(), image.GetHeight());
		}
		return texture.GetSampleFormat();
	}

	private static DisposableResource CreateHatchBrush(HatchEntityAdapter hatch)
	{
		return new ArcGeometry2(hatch.GetPattern(), hatch.GetSecondaryBoundary().ToNativeColor(), hatch.GetPrimaryBoundary().ToNativeColor());
	}

	private static DisposableResource CreateSolidBrush(SolidFill fill)
	{
		return new PathAdapter(fill.GetShape().ToNativeColor());
	}
}
