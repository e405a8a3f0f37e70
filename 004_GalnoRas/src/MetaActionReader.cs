/*
 * Reads one action record from a metafile stream and leaves the reader past that record.
 * ReadAction reads a 16-bit action code, then a record header into the held RecordHeader4. It then
 * notes the stream position where the action body begins and dispatches to the matching DataReader
 * method for the types it handles. Recognised types it does not handle are logged at Info level,
 * and unknown codes at Warning level. In every case it finishes with a skip based on the header's
 * length and the body start. GetActionName supplies readable names for those log messages, and
 * GetContext exposes the header from the latest call.
 */
using System;

internal sealed class MetaActionReader
{
    /// <summary>
    /// A single header instance reused by every ReadAction call. Its contents are overwritten on
    /// each read, so after a call it describes only the most recent record.
    /// </summary>
    private readonly RecordHeader4 _delegate;

    internal MetaActionReader()
    {
        this._delegate = new RecordHeader4();
    }

    internal void ReadAction(DataReader reader)
    {
        // The code and the header are read in sequence from the same stream, so this read must
        // stay before the header read. Reversing them would read the header bytes as the action
        // code.
        MetaActionType action = (MetaActionType)reader.ReadUInt16();
        this._delegate.ReadFrom(reader);
        // Taken after the header, so it marks where the action body begins. It is passed with the
        // header length to SkipTo below, and the cast assumes the position fits in an int.
        int start = (int)reader.BaseStream.Position;

        switch (action)
        {
            // Pixel and Point share one payload reader, ReadPoint.
            case MetaActionType.Pixel:
            case MetaActionType.Point:
                reader.ReadPoint();
                break;
            case MetaActionType.Line:
                reader.ReadLine();
                break;
            case MetaActionType.Rect:
                reader.ReadRect();
                break;
            case MetaActionType.Ellipse:
                reader.ReadEllipse();
                break;
            case MetaActionType.PolyLine:
                reader.ReadPolyLine();
                break;
            case MetaActionType.Polygon:
                reader.ReadPolygon();
                break;
            // PolyPolygon has its own reader, separate from the single-polygon case above.
            case MetaActionType.PolyPolygon:
                reader.ReadPolyPolygon();
                break;
            case MetaActionType.Chord:
                reader.ReadChord();
                break;
            case MetaActionType.RoundRect:
                reader.ReadRoundRect();
                break;
            case MetaActionType.Arc:
                reader.ReadArc();
                break;
            case MetaActionType.Pie:
                reader.ReadPie();
                break;
            case MetaActionType.LineColor:
                reader.ReadLineColor();
                break;
            case MetaActionType.FillColor:
                reader.ReadFillColor();
                break;
            case MetaActionType.Text:
                reader.ReadText();
                break;
            case MetaActionType.TextArray:
                reader.ReadTextArray();
                break;
            case MetaActionType.StretchText:
                reader.ReadStretchText();
                break;
            case MetaActionType.TextColor:
                reader.ReadTextColor();
                break;
            // Font, Push and Pop are read like any other action. This class keeps no stack or font
            // state of its own; any such handling lives in the reader.
            case MetaActionType.Font:
                reader.ReadFont();
                break;
            case MetaActionType.Push:
                reader.ReadPush();
                break;
            case MetaActionType.Pop:
                reader.ReadPop();
                break;
            // The scaled bitmap variants pass true to ReadBitmap and the plain ones pass false.
            // The Ex forms use the same call as their non-Ex counterparts, so one flag separates
            // the two groups.
            case MetaActionType.BmpScale:
            case MetaActionType.BmpExScale:
                reader.ReadBitmap(true);
                break;
            case MetaActionType.Bmp:
            case MetaActionType.BmpEx:
                reader.ReadBitmap(false);
                break;
            // Named types whose bodies are not parsed here. Nothing is read for them in this
            // switch, a message is logged at Info level, and the SkipTo call after the switch
            // moves the reader past their bodies.
            case MetaActionType.Null:
            case MetaActionType.TextRect:
            case MetaActionType.BmpScalePart:
            case MetaActionType.BmpExScalePart:
            case MetaActionType.Mask:
            case MetaActionType.MaskScale:
            case MetaActionType.MaskScalePart:
            case MetaActionType.Gradient:
            case MetaActionType.Hatch:
            case MetaActionType.Wallpaper:
            case MetaActionType.ClipRegion:
            case MetaActionType.ISectRectClipRegion:
            case MetaActionType.ISectRegionClipRegion:
            case MetaActionType.MoveClipRegion:
            case MetaActionType.TextFillColor:
            case MetaActionType.TextAlign:
            case MetaActionType.MapMode:
            case MetaActionType.RasterOp:
            case MetaActionType.Transparent:
            case MetaActionType.Eps:
            case MetaActionType.RefPoint:
            case MetaActionType.TextLineColor:
            case MetaActionType.TextLine:
            case MetaActionType.FloatTransparent:
            case MetaActionType.GradientEx:
            case MetaActionType.LayoutMode:
            case MetaActionType.TextLanguage:
            case MetaActionType.OverlineColor:
            case MetaActionType.Comment:
                // Uses the readable name from GetActionName, so the log shows labels such as
                // META_GRADIENT_ACTION rather than a bare number.
                reader.GetLogger().Log(LogLevel3.Info, LogCategory.Metafile, string.Format("'{0}' action is not supported by AW.", GetActionName(action)));
                break;
            // A code with no named case is logged as a warning with its integer value, and reading
            // still continues to the skip below instead of throwing.
            default:
                reader.GetLogger().Log(LogLevel3.Warning, LogCategory.Metafile, string.Format("Action '{0}' is unexpected.", (int)action));
                break;
        }

        // Reached from every branch, including the logged ones. Whatever a case consumed, or did
        // not consume, the final position is set from the header length and the recorded body
        // start, which keeps the next ReadAction aligned with the next record.
        reader.SkipTo((int)this._delegate.GetLength(), start);
    }

    /// <summary>
    /// Maps each named action type to a fixed META_..._ACTION label used in log messages. It is a
    /// pure lookup with no side effects.
    /// </summary>
    private static string GetActionName(MetaActionType action)
    {
        switch (action)
        {
            case MetaActionType.Null:
                return "META_NULL_ACTION";
            case MetaActionType.Pixel:
                return "META_PIXEL_ACTION";
            case MetaActionType.Point:
                return "META_POINT_ACTION";
            case MetaActionType.Line:
                return "META_LINE_ACTION";
            case MetaActionType.Rect:
                return "META_RECT_ACTION";
            case MetaActionType.RoundRect:
                return "META_ROUNDRECT_ACTION";
            case MetaActionType.Ellipse:
                return "META_ELLIPSE_ACTION";
            case MetaActionType.Arc:
                return "META_ARC_ACTION";
            case MetaActionType.Pie:
                return "META_PIE_ACTION";
            case MetaActionType.Chord:
                return "META_CHORD_ACTION";
            case MetaActionType.PolyLine:
                return "META_POLYLINE_ACTION";
            case MetaActionType.Polygon:
                return "META_POLYGON_ACTION";
            case MetaActionType.PolyPolygon:
                return "META_POLYPOLYGON_ACTION";
            case MetaActionType.Text:
                return "META_TEXT_ACTION";
            case MetaActionType.TextArray:
                return "META_TEXTARRAY_ACTION";
            case MetaActionType.StretchText:
                return "META_STRETCHTEXT_ACTION";
            case MetaActionType.TextRect:
                return "META_TEXTRECT_ACTION";
            case MetaActionType.Bmp:
                return "META_BMP_ACTION";
            case MetaActionType.BmpScale:
                return "META_BMPSCALE_ACTION";
            case MetaActionType.BmpScalePart:
                return "META_BMPSCALEPART_ACTION";
            case MetaActionType.BmpEx:
                return "META_BMPEX_ACTION";
            case MetaActionType.BmpExScale:
                return "META_BMPEXSCALE_ACTION";
            case MetaActionType.BmpExScalePart:
                return "META_BMPEXSCALEPART_ACTION";
            case MetaActionType.Mask:
                return "META_MASK_ACTION";
            case MetaActionType.MaskScale:
                return "META_MASKSCALE_ACTION";
            case MetaActionType.MaskScalePart:
                return "META_MASKSCALEPART_ACTION";
            case MetaActionType.Gradient:
                return "META_GRADIENT_ACTION";
            case MetaActionType.Hatch:
                return "META_HATCH_ACTION";
            case MetaActionType.Wallpaper:
                return "META_WALLPAPER_ACTION";
            case MetaActionType.ClipRegion:
                return "META_CLIPREGION_ACTION";
            case MetaActionType.ISectRectClipRegion:
                return "META_ISECTRECTCLIPREGION_ACTION";
            case MetaActionType.ISectRegionClipRegion:
                return "META_ISECTREGIONCLIPREGION_ACTION";
            case MetaActionType.MoveClipRegion:
                return "META_MOVECLIPREGION_ACTION";
            case MetaActionType.LineColor:
                return "META_LINECOLOR_ACTION";
            case MetaActionType.FillColor:
                return "META_FILLCOLOR_ACTION";
            case MetaActionType.TextColor:
                return "META_TEXTCOLOR_ACTION";
            case MetaActionType.TextFillColor:
                return "META_TEXTFILLCOLOR_ACTION";
            case MetaActionType.TextAlign:
                return "META_TEXTALIGN_ACTION";
            case MetaActionType.MapMode:
                return "META_MAPMODE_ACTION";
            case MetaActionType.Font:
                return "META_FONT_ACTION";
            case MetaActionType.Push:
                return "META_PUSH_ACTION";
            case MetaActionType.Pop:
                return "META_POP_ACTION";
            case MetaActionType.RasterOp:
                return "META_RASTEROP_ACTION";
            case MetaActionType.Transparent:
                return "META_TRANSPARENT_ACTION";
            case MetaActionType.Eps:
                return "META_EPS_ACTION";
            case MetaActionType.RefPoint:
                return "META_REFPOINT_ACTION";
            case MetaActionType.TextLineColor:
                return "META_TEXTLINECOLOR_ACTION";
            case MetaActionType.TextLine:
                return "META_TEXTLINE_ACTION";
            case MetaActionType.FloatTransparent:
                return "META_FLOATTRANSPARENT_ACTION";
            case MetaActionType.GradientEx:
                return "META_GRADIENTEX_ACTION";
            case MetaActionType.LayoutMode:
                return "META_LAYOUTMODE_ACTION";
            case MetaActionType.TextLanguage:
                return "META_TEXTLANGUAGE_ACTION";
            case MetaActionType.OverlineColor:
                return "META_OVERLINECOLOR_ACTION";
            case MetaActionType.Comment:
                return "META_COMMENT_ACTION";
            // A value with no case returns its integer as a decimal string rather than throwing.
            default:
                return ((int)action).ToString();
        }
    }

    /// <summary>
    /// Returns the held header, which after a ReadAction call describes the record just read.
    /// </summary>
    internal RecordHeader4 GetContext()
    {
        return this._delegate;
    }
}
