/// <summary>
/// Maps drawing enum values to names looked up through ResourceStrings2 by integer id, with one
/// helper that scales by 96 before converting points to inches. Each mapping has a fallback, so
/// every input value yields a string. Several ids are reused across methods, so for example Round
/// gets the same string for joins, caps and arc styles.
/// </summary>
internal static class EnumNames
{
    internal static double ToScreenDpi(double value)
    {
        // The value is multiplied by 96 first, so an input of 1 becomes PointsToInches(96).
        return UnitConverter3.PointsToInches(value * 96.0);
    }

    internal static string GetLineJoinName(LineJoinStyle lineJoin)
    {
        switch (lineJoin)
        {
            case LineJoinStyle.Bevel:
            {
                return ResourceStrings2.GetString(-922776908);
            }
            // Miter and MiterClipped share one name.
            case LineJoinStyle.Miter:
            case LineJoinStyle.MiterClipped:
            {
                return ResourceStrings2.GetString(-922776904);
            }
            case LineJoinStyle.Round:
            {
                return ResourceStrings2.GetString(-922776948);
            }
            // Unlisted join values fall back to the same id as Bevel.
            default:
            {
                return ResourceStrings2.GetString(-922776908);
            }
        }
    }

    internal static string GetLineCapName(LineCap3 lineCap)
    {
        switch (lineCap)
        {
            // All six of these cap kinds, anchors and Custom included, share the Flat id.
            case LineCap3.Flat:
            case LineCap3.NoAnchor:
            case LineCap3.DiamondAnchor:
            case LineCap3.ArrowAnchor:
            case LineCap3.AnchorMask:
            case LineCap3.Custom:
            {
                return ResourceStrings2.GetString(-922776944);
            }
            case LineCap3.Round:
            case LineCap3.RoundAnchor:
            {
                return ResourceStrings2.GetString(-922776948);
            }
            case LineCap3.Square:
            case LineCap3.SquareAnchor:
            {
                return ResourceStrings2.GetString(-922776987);
            }
            case LineCap3.Triangle:
            {
                return ResourceStrings2.GetString(-922776984);
            }
            // Unlisted caps fall back to the Square id.
            default:
            {
                return ResourceStrings2.GetString(-922776987);
            }
        }
    }

    internal static string GetArrowCapName(ArcStyle arcStyle)
    {
        if (arcStyle == ArcStyle.Flat)
        {
            return ResourceStrings2.GetString(-922776944);
        }
        // Any arc style other than Flat, Round or Triangle gets the same id as a Square cap.
        if (arcStyle != ArcStyle.Round)
        {
            if (arcStyle != ArcStyle.Triangle)
            {
                return ResourceStrings2.GetString(-922776987);
            }
            return ResourceStrings2.GetString(-922776984);
        }
        return ResourceStrings2.GetString(-922776948);
    }

    internal static string GetWrapModeName(WrapMode2 wrapMode)
    {
        if (wrapMode == WrapMode2.Clamp)
        {
            return ResourceStrings2.GetString(-923272654);
        }
        // Tile and each of the three flip modes have their own id, while Clamp and any unlisted
        // mode share one.
        if (wrapMode != WrapMode2.Tile)
        {
            if (wrapMode != WrapMode2.TileFlipX)
            {
                if (wrapMode != WrapMode2.TileFlipY)
                {
                    if (wrapMode != WrapMode2.TileFlipXY)
                    {
                        return ResourceStrings2.GetString(-923272654);
                    }
                    return ResourceStrings2.GetString(-922777050);
                }
                return ResourceStrings2.GetString(-922777006);
            }
            return ResourceStrings2.GetString(-922777010);
        }
        return ResourceStrings2.GetString(-922776967);
    }
}
