/*
 * Builds the shape group that paints a balloon element's background, or returns null when the
 * element has no background shape. Image fills and fill type 0 are laid out once at the element's
 * width and height. Every other fill type is tiled. For these, the shape is first laid out at a
 * tile size to pick out its fill. That fill gets a wrap mode, is swapped for a linear tile when
 * its kind is 3, and is then applied to a second layout made at the element's size. The same
 * engine, switched to print mode first, serves every layout call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static partial class BackgroundBrushFactory
{
	internal static ShapeGroup CreateBackgroundBrush(BalloonLayoutElement element)
	{
		Shape backgroundShape = element.eibs.BackgroundShape;
		// No background shape means no brush, so callers must accept a null result.
		if (backgroundShape == null)
		{
			return null;
		}
		ShapeLayoutEngine engine = new ShapeLayoutEngine(null, element.eibs.WarningCallback, element.eibs.fcwb());
		// Print mode is set before any LayoutCore call, so every layout below uses it.
		engine.SetPrintMode(true);
		ChoiceSetFourteen fillType = backgroundShape.feol().GetForeground();
		if (backgroundShape.HasImage || (int)fillType == 0)
		{
			return engine.LayoutCore(new FillSource(backgroundShape, new SizeF(element.GetWidth(), element.GetHeight())), false);
		}
		return BackgroundBrushFactory.CreateTiledBackground(element, backgroundShape, engine, fillType);
	}

	private static ShapeGroup CreateTiledBackground(BalloonLayoutElement element, Shape shape, ShapeLayoutEngine engine, ChoiceSetFourteen fillType)
	{
		SizeF fillSize = BackgroundBrushFactory.GetFillSize(shape.feol());
		// This first layout at tile size only supplies a fill. If the found node is not a
		// ColoredBase, fill stays null, and that null is still handed to ApplyFill below.
		ColoredBase fill = BackgroundBrushFactory.BackgroundCache.FindFill(engine.LayoutCore(new FillSource(shape, fillSize), false)) as ColoredBase;
		if (fill != null)
		{
			fill.byjt(BackgroundBrushFactory.GetWrapMode(fillType));
			if (fill.efxw() == (ShapeKind2)3)
			{
				fill = BitmapFactory.CreateLinearTile((GradientSource)(object)fill);
			}
		}
		SizeF pageSize = new SizeF(element.GetWidth(), element.GetHeight());
		// The second layout is at the element's own size, so the tile fill from the smaller layout
		// repeats across it.
		ShapeGroup group = engine.LayoutCore(new FillSource(shape, pageSize), false);
		group.bcgj((TransformMatrix)null);
		BackgroundBrushFactory.BackgroundWrapper.ApplyFill(group, fill);
		return group;
	}

	/// <summary>
	/// Fill types 0 to 3 and 9 repeat the tile as is, types 4 to 8 mirror it on both axes, and any
	/// other value throws.
	/// </summary>
	private static WrapMode GetWrapMode(ChoiceSetFourteen fillType)
	{
		switch (fillType)
		{
		case (ChoiceSetFourteen)0:
		case (ChoiceSetFourteen)1:
		case (ChoiceSetFourteen)2:
		case (ChoiceSetFourteen)3:
		case (ChoiceSetFourteen)9:
			return WrapMode.Tile;
		case (ChoiceSetFourteen)4:
		case (ChoiceSetFourteen)5:
		case (ChoiceSetFourteen)6:
		case (ChoiceSetFourteen)7:
		case (ChoiceSetFourteen)8:
			return WrapMode.TileFlipXY;
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	private static SizeF GetFillSize(IBrushStyle brushStyle)
	{
		ChoiceSetFourteen fillType = brushStyle.GetForeground();
		// These are the tile's default pixel dimensions, kept unless an image or a scale changes
		// them.
		int width = 800;
		int height = 600;
		float scale = 1f;
		switch (fillType)
		{
		case (ChoiceSetFourteen)0:
		case (ChoiceSetFourteen)1:
		case (ChoiceSetFourteen)4:
		case (ChoiceSetFourteen)6:
		case (ChoiceSetFourteen)8:
		case (ChoiceSetFourteen)9:
			break;
		case (ChoiceSetFourteen)2:
		case (ChoiceSetFourteen)3:
			// Types 2 and 3 take the image's own dimensions, but only when fkdk passes
			// ArrayUtil2.ctks. Otherwise they stay 800 by 600.
			if (ArrayUtil2.ctks(brushStyle.fkdk))
			{
				ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(brushStyle.fkdk);
				width = imageInfo.beyw();
				height = imageInfo.beyx();
			}
			break;
		case (ChoiceSetFourteen)5:
			scale = 0.64f;
			break;
		case (ChoiceSetFourteen)7:
			scale = 0.5f;
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076761136));
		}
		// Each side goes through UnitConverter.dprd before scaling. Type 7 therefore yields half
		// of the converted 800 and half of the converted 600.
		float scaledWidth = (float)UnitConverter.dprd((double)width) * scale;
		float scaledHeight = (float)UnitConverter.dprd((double)height) * scale;
		return new SizeF(scaledWidth, scaledHeight);
	}

	private sealed partial class BackgroundCache : INodeVisitor2
	{
		private BackgroundCache()
		{
		}

		private FillSource2 fill;
	}

	private sealed partial class BackgroundWrapper : INodeVisitor2
	{
		private BackgroundWrapper(FillSource2 fill)
		{
			this.fill = fill;
		}

		private FillSource2 fill;
	}
}
