/*
 * Maps PrintCommand values to an index and to a display name. GetTagIndex reads a static array at
 * the enum's integer value. GetTagName switches over an explicit list of tags, each returning the
 * string for its own resource key, and throws for any tag without a case. The two lookups are
 * independent, so adding an enum member means extending both.
 */
using System;

/// <summary>
/// Maps printer command tags to their indexes and names.
/// </summary>
internal sealed class TagLookup2
{
    /// <summary>
    /// Indexed directly by the enum's integer value, so the array must be at least as long as the
    /// largest value looked up.
    /// </summary>
    private static int[] tagIndexes;

    public static int GetTagIndex(PrintCommand tag)
    {
        // A value at or past the array length throws IndexOutOfRangeException, and an unset array
        // throws NullReferenceException.
        return tagIndexes[(int)tag];
    }

    public static string GetTagName(PrintCommand tag)
    {
        // Case labels compare numeric enum values, so two PrintCommand members sharing a value
        // cannot both have cases; the compiler rejects duplicate labels.
        switch (tag)
        {
            // Each case returns a resource string, so a name changes only by editing the resource,
            // not the code.
            case PrintCommand.PaletteDepth:
                return ResourceStrings2.GetString(-922796258);
            case PrintCommand.ColorSpace:
                return ResourceStrings2.GetString(-922799893);
            case PrintCommand.NullBrush:
                return ResourceStrings2.GetString(-922799878);
            case PrintCommand.NullPen:
                return ResourceStrings2.GetString(-922799926);
            case PrintCommand.PaletteData:
                return ResourceStrings2.GetString(-922799908);
            case PrintCommand.PatternSelectID:
                return ResourceStrings2.GetString(-922799958);
            case PrintCommand.GrayLevel:
                return ResourceStrings2.GetString(-922799996);
            case PrintCommand.RGBColor:
                return ResourceStrings2.GetString(-922799980);
            case PrintCommand.PatternOrigin:
                return ResourceStrings2.GetString(-922800027);
            case PrintCommand.NewDestinationSize:
                return ResourceStrings2.GetString(-922800015);
            case PrintCommand.PrimaryArray:
                return ResourceStrings2.GetString(-922800056);
            case PrintCommand.PrimaryDepth:
                return ResourceStrings2.GetString(-922800091);
            // The four object-type selectors each have their own key, so their names can differ
            // independently.
            case PrintCommand.AllObjectTypes:
                return ResourceStrings2.GetString(-922800078);
            case PrintCommand.TextObjects:
                return ResourceStrings2.GetString(-923776759);
            case PrintCommand.VectorObjects:
                return ResourceStrings2.GetString(-922800115);
            case PrintCommand.RasterObjects:
                return ResourceStrings2.GetString(-922800103);
            case PrintCommand.DeviceMatrix:
                return ResourceStrings2.GetString(-922799627);
            case PrintCommand.DitherMatrixDataType:
                return ResourceStrings2.GetString(-922799678);
            case PrintCommand.DitherOrigin:
                return ResourceStrings2.GetString(-922799705);
            case PrintCommand.MediaDestination:
                return ResourceStrings2.GetString(-922799692);
            case PrintCommand.MediaSize:
                return ResourceStrings2.GetString(-922799731);
            case PrintCommand.MediaSource:
                return ResourceStrings2.GetString(-922799715);
            case PrintCommand.MediaType:
                return ResourceStrings2.GetString(-922799765);
            case PrintCommand.Orientation:
                return ResourceStrings2.GetString(-922799749);
            case PrintCommand.PageAngle:
                return ResourceStrings2.GetString(-922799799);
            case PrintCommand.PageOrigin:
                return ResourceStrings2.GetString(-922799783);
            case PrintCommand.PageScale:
                return ResourceStrings2.GetString(-922799832);
            case PrintCommand.ROP3:
                return ResourceStrings2.GetString(-922799816);
            case PrintCommand.TxMode:
                return ResourceStrings2.GetString(-922799859);
            // CustomMediaSize and CustomMediaSizeUnits are separate tags with separate names, so
            // one can be extended without touching the other.
            case PrintCommand.CustomMediaSize:
                return ResourceStrings2.GetString(-922799856);
            case PrintCommand.CustomMediaSizeUnits:
                return ResourceStrings2.GetString(-922799382);
            case PrintCommand.PageCopies:
                return ResourceStrings2.GetString(-922799409);
            case PrintCommand.DitherMatrixSize:
                return ResourceStrings2.GetString(-922799394);
            case PrintCommand.DitherMatrixDepth:
                return ResourceStrings2.GetString(-922799433);
            case PrintCommand.SimplexPageMode:
                return ResourceStrings2.GetString(-922799473);
            case PrintCommand.DuplexPageMode:
                return ResourceStrings2.GetString(-922799463);
            case PrintCommand.DuplexPageSide:
                return ResourceStrings2.GetString(-922799500);
            // Path and line attribute tags follow; each keeps its own key, even where two tags
            // look related, such as ControlPoint1 and ControlPoint2.
            case PrintCommand.ArcDirection:
                return ResourceStrings2.GetString(-922799537);
            case PrintCommand.BoundingBox:
                return ResourceStrings2.GetString(-923465231);
            case PrintCommand.DashOffset:
                return ResourceStrings2.GetString(-922799524);
            case PrintCommand.EllipseDimension:
                return ResourceStrings2.GetString(-922799573);
            case PrintCommand.EndPoint:
                return ResourceStrings2.GetString(-922799612);
            case PrintCommand.FillMode:
                return ResourceStrings2.GetString(-922799595);
            case PrintCommand.LineCapStyle:
                return ResourceStrings2.GetString(-922799130);
            case PrintCommand.LineJoinStyle:
                return ResourceStrings2.GetString(-922799117);
            case PrintCommand.MiterLength:
                return ResourceStrings2.GetString(-922799153);
            case PrintCommand.LineDashStyle:
                return ResourceStrings2.GetString(-922799139);
            case PrintCommand.PenWidth:
                return ResourceStrings2.GetString(-922799191);
            case PrintCommand.Point:
                return ResourceStrings2.GetString(-922799174);
            case PrintCommand.NumberOfPoints:
                return ResourceStrings2.GetString(-922799218);
            case PrintCommand.SolidLine:
                return ResourceStrings2.GetString(-922799207);
            case PrintCommand.StartPoint:
                return ResourceStrings2.GetString(-923394867);
            case PrintCommand.PointType:
                return ResourceStrings2.GetString(-922799255);
            case PrintCommand.ControlPoint1:
                return ResourceStrings2.GetString(-922799239);
            case PrintCommand.ControlPoint2:
                return ResourceStrings2.GetString(-922799275);
            case PrintCommand.ClipRegion:
                return ResourceStrings2.GetString(-922799327);
            case PrintCommand.ClipMode:
                return ResourceStrings2.GetString(-922799312);
            case PrintCommand.ColorDepth:
                return ResourceStrings2.GetString(-922799359);
            // Raster and pattern block attribute tags follow, matched one by one like the rest.
            case PrintCommand.BlockHeight:
                return ResourceStrings2.GetString(-922799344);
            case PrintCommand.ColorMapping:
                return ResourceStrings2.GetString(-922798866);
            case PrintCommand.CompressMode:
                return ResourceStrings2.GetString(-922798853);
            case PrintCommand.DestinationBox:
                return ResourceStrings2.GetString(-922798904);
            case PrintCommand.DestinationSize:
                return ResourceStrings2.GetString(-922798941);
            case PrintCommand.PatternPersistence:
                return ResourceStrings2.GetString(-922798915);
            case PrintCommand.PatternDefineID:
                return ResourceStrings2.GetString(-922798956);
            case PrintCommand.SourceHeight:
                return ResourceStrings2.GetString(-922798994);
            case PrintCommand.SourceWidth:
                return ResourceStrings2.GetString(-922798981);
            case PrintCommand.StartLine:
                return ResourceStrings2.GetString(-922799031);
            case PrintCommand.PadBytesMultiple:
                return ResourceStrings2.GetString(-922799015);
            case PrintCommand.BlockByteLength:
                return ResourceStrings2.GetString(-922799054);
            case PrintCommand.NumberOfScanLines:
                return ResourceStrings2.GetString(-922799092);
            case PrintCommand.ColorTreatment:
                return ResourceStrings2.GetString(-922798620);
            case PrintCommand.CommentData:
                return ResourceStrings2.GetString(-922798593);
            case PrintCommand.DataOrg:
                return ResourceStrings2.GetString(-922798643);
            case PrintCommand.Measure:
                return ResourceStrings2.GetString(-922798625);
            case PrintCommand.SourceType:
                return ResourceStrings2.GetString(-922798687);
            case PrintCommand.UnitsPerMeasure:
                return ResourceStrings2.GetString(-922798672);
            case PrintCommand.StreamName:
                return ResourceStrings2.GetString(-922798710);
            case PrintCommand.StreamDataLength:
                return ResourceStrings2.GetString(-922798695);
            case PrintCommand.ErrorReport:
                return ResourceStrings2.GetString(-922798734);
            // Character and font attribute tags follow; the last explicit case is CharBoldValue.
            case PrintCommand.CharAngle:
                return ResourceStrings2.GetString(-922798784);
            case PrintCommand.CharCode:
                return ResourceStrings2.GetString(-922798768);
            case PrintCommand.CharDataSize:
                return ResourceStrings2.GetString(-922798815);
            case PrintCommand.CharScale:
                return ResourceStrings2.GetString(-922798786);
            case PrintCommand.CharShear:
                return ResourceStrings2.GetString(-922798834);
            case PrintCommand.CharSize:
                return ResourceStrings2.GetString(-922798818);
            case PrintCommand.FontHeaderLength:
                return ResourceStrings2.GetString(-922798353);
            case PrintCommand.FontName:
                return ResourceStrings2.GetString(-923451551);
            case PrintCommand.FontFormat:
                return ResourceStrings2.GetString(-922798344);
            case PrintCommand.SymbolSet:
                return ResourceStrings2.GetString(-922798377);
            case PrintCommand.TextData:
                return ResourceStrings2.GetString(-922798425);
            case PrintCommand.CharSubModeArray:
                return ResourceStrings2.GetString(-922798424);
            case PrintCommand.WritingMode:
                return ResourceStrings2.GetString(-922798463);
            case PrintCommand.XSpacingData:
                return ResourceStrings2.GetString(-922798433);
            case PrintCommand.YSpacingData:
                return ResourceStrings2.GetString(-922798484);
            case PrintCommand.CharBoldValue:
                return ResourceStrings2.GetString(-922798471);
            default:
                // Covers every tag without a case, including integers cast to PrintCommand that
                // match no member; for those, tag.ToString() yields the number, which ends the
                // exception message.
                throw new NotSupportedException(ResourceStrings2.GetString(-922798507) + tag.ToString());
        }
    }
}
