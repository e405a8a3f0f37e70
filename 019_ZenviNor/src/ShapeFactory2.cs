/*
 * Converts indexed line entities into pen settings. The public ToShape returns null for null
 * input, replaces a Null index with 0 on the entity itself, and dispatches on the entity's runtime
 * type. Each private overload picks a color or brush and a width, and forces scale 1 for a zero
 * width. It then applies dash, cap and join styles taken from masked bits of the index. ApplyScale
 * later multiplies the width and transforms any path by a mapping.
 */
#pragma warning disable

using System;

internal static class ShapeFactory2
{
    /// <summary>
    /// Converts an indexed entity to pen settings.
    /// </summary>
    public static PenSettings ToShape(AbstractIndexedEntity tvg, int bbrEnd)
	{
		if(tvg == null)
		{
			return null;
		}

        if (tvg.GetIndex() == ElementNode2.Null)
        {
            // This writes back to the caller's entity, so the index stays 0 after the call.
            tvg.SetIndex(0);
        }

		IndexedShape2 log = tvg as IndexedShape2;
		if (log != null)
		{
			return ToShape(log, bbrEnd);
		}

		PointMarker marker = tvg as PointMarker;
		if (marker != null)
		{
			return ToShape(marker);
		}

		throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688804), ResourceStrings2.GetString(-923688863) + tvg.GetType().Name);
	}

    public static void ApplyScale(PenSettings pen, Transform2 mapping)
	{
		// For example, width 2 with scale 1.5 becomes 3; the path, if present, is transformed by
		// the same mapping.
		pen.SetWidth(pen.GetWidth() * (float)mapping.GetScale());
		if(pen.GetPath() != null)
		{
			FillFactory2.ApplyTransform(pen.GetPath(), mapping);
		}
	}

	private static PenSettings ToShape(PointMarker tvg)
	{
		if(tvg == null)
		{
			return null;
		}

        ZenviNor.Point location = tvg.GetLocation();

        // This overload takes the width from the X of the location.
        float FillWidth = GetPenWidth(location.X, tvg.GetIndex());

        PenSettings pen = new PenSettings(new ArgbColor3(tvg.GetSize()), FillWidth);
		if(FillWidth == 0)
		{
			if(tvg.GetIndex() != ElementNode2.Null)
            {
                pen.SetScale(1.0f);
            }
        }

		ApplyDashStyle(pen, tvg.GetIndex() & ElementNode2.StyleMask);
		// set CapStyle and JoinStyle
		ApplyCapStyle(pen, tvg.GetIndex() & ElementNode2.EndCapMask);
		ApplyJoinStyle(pen, tvg.GetIndex() & ElementNode2.JoinMask);

        return pen;
	}

	private static PenSettings ToShape(IndexedShape2 tvg, int bbrEnd)
	{
		if(tvg == null)
		{
			return null;
		}
		// Only the style bits are tested here, so an entity whose style bits equal Null yields
		// null instead of a pen.
		if((tvg.GetIndex() & ElementNode2.StyleMask) == ElementNode2.Null)
		{
			return null;
		}

        float FillWidth = GetPenWidth(tvg.GetOrdinal(), tvg.GetIndex());

        PenSettings pen;
        // Hatched uses the hatch brush, with the foreground from GetSize and the background from
        // bbrEnd. DibPatternPt tiles a bitmap built from GetClipPath. Any other style gives a
        // solid color from GetSize.
        if (tvg.GetStyle() == ColorValue3.Hatched)
        {
            pen = new PenSettings(new HatchEntityAdapter((HatchStyle2)tvg.GetBrush(), new ArgbColor3(tvg.GetSize()), new ArgbColor3(bbrEnd)), FillWidth);
        }
        else if (tvg.GetStyle() == ColorValue3.DibPatternPt)
        {
            pen = new PenSettings(new TextureData(BitmapWriter.BuildBitmapBytes(tvg.GetClipPath()), WrapMode2.Tile), FillWidth);
        }
        else
        {
            pen = new PenSettings(new ArgbColor3(tvg.GetSize()), FillWidth);
        }

        if (FillWidth == 0 && tvg.GetIndex() != ElementNode2.Null)
		{
			pen.SetScale(1.0f);
		}
		ApplyDashStyle(pen, tvg.GetIndex() & ElementNode2.StyleMask);
		// set CapStyle and JoinStyle
		ApplyCapStyle(pen, tvg.GetIndex() & ElementNode2.EndCapMask);
		ApplyJoinStyle(pen, tvg.GetIndex() & ElementNode2.JoinMask);

		return pen;
	}

	private static float GetPenWidth(int widthInTwips, ElementNode2 ex)
	{
        // Both branches return the width as given, so the Cosmetic bit does not change the result.
        if ((ex & ElementNode2.Cosmetic) != 0)
		{
			return widthInTwips;
		}
		else
		{
			return widthInTwips;
		}
	}

	private static void ApplyDashStyle(PenSettings carrier, ElementNode2 widthType)
	{
        // A style that matches no case leaves the dash style unchanged, whereas cap and join throw
        // on an unmatched value.
        switch (widthType)
		{
			case ElementNode2.Solid:
				carrier.SetDashStyle(LineDashStyle.Solid);
				return;
			case ElementNode2.Dash:
				carrier.SetDashStyle(LineDashStyle.Dash);
				return;
			case ElementNode2.Dot:
				carrier.SetDashStyle(LineDashStyle.Dot);
				return;
			case ElementNode2.DashDot:
				carrier.SetDashStyle(LineDashStyle.DashDot);
				return;
			case ElementNode2.DashDotDot:
				carrier.SetDashStyle(LineDashStyle.DashDotDot);
				return;
        }
    }

	private static void ApplyCapStyle(PenSettings carrier, ElementNode2 cs)
	{
		LineCap3 jn;
		switch (cs)
		{
			case ElementNode2.EndCapRound:
				jn = LineCap3.Round;
				break;
			case ElementNode2.EndCapSquare:
				jn = LineCap3.Square;
				break;
			case ElementNode2.EndCapFlat:
				jn = LineCap3.Flat;
				break;
			default:
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688840), ResourceStrings2.GetString(-923688883));
        }
        // The same cap is set on both ends of the line.
        carrier.SetStartCap(jn);
		carrier.SetEndCap(jn);
	}

	private static void ApplyJoinStyle(PenSettings carrier, ElementNode2 joinShape)
	{
		switch (joinShape)
		{
			case ElementNode2.JoinRound:
				carrier.SetCustomEndCap(LineJoinStyle.Round);
				return;
			case ElementNode2.JoinBevel:
				carrier.SetCustomEndCap(LineJoinStyle.Bevel);
				return;
			case ElementNode2.JoinMiter:
				carrier.SetCustomEndCap(LineJoinStyle.Miter);
				return;
        }
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688916), ResourceStrings2.GetString(-923688911));
	}
}
