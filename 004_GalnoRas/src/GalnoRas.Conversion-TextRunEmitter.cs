/*
 * Writes a styled text run as binary drawing records. First comes a font selection, then glyph and
 * advance arrays drawn once in the fill color and once as an outlined path in the outline color.
 * The font entry comes from the coordinator's handler, and every record goes to the coordinator's
 * core writer. When the run has a non-identity transform, glyphs are emitted one at a time at
 * transformed points instead of as one positioned array.
 */
using System;
using System.Drawing;

internal sealed class TextRunEmitter
{
    private readonly Coordinator coordinator;

    internal TextRunEmitter(Coordinator target)
    {
        coordinator = target;
    }

    internal void EmitTextRun(StyledText textRun)

    {
        // A run with neither a fill nor an outline color produces no records, not even the font.
        if (textRun.GetFillColor().IsEmpty() && textRun.GetOutlineColor().IsEmpty())
        {
            return;
        }
        // The font record is written before the glyph records that use it.
        WriteFont(textRun);
        var length = CodePointEnumerator.CountCodePoints(textRun.GetText());
        // Sized in code points, matching the number of entries FillGlyphs writes into them.
        var glyphArray = new ushort[length];
        var advanceArray = new ushort[length];
        FillGlyphs(textRun, glyphArray, advanceArray);
        // flag is true only for a present, non-identity transform; otherwise the run is placed at
        // its plain location.
        var flag = textRun.Format() != null && !textRun.Format().IsIdentity();
        if (!textRun.GetFillColor().IsEmpty())
        {
            if (flag)
            {
                EmitGlyphs(textRun, glyphArray, advanceArray, false, textRun.GetFillColor());
            }
            else
            {
                EmitGlyphs(textRun.GetLocation(), glyphArray, advanceArray, false, textRun.GetFillColor());
            }
        }
        // The outline pass follows the fill pass, so a run with both colors has its glyphs written
        // twice.
        if (textRun.GetOutlineColor().IsEmpty())
        {
            return;
        }
        if (flag)
        {
            EmitGlyphs(textRun, glyphArray, advanceArray, true, textRun.GetOutlineColor());
        }
        else
        {
            EmitGlyphs(textRun.GetLocation(), glyphArray, advanceArray, true, textRun.GetOutlineColor());
        }
    }

    /// <summary>
    /// Each value is written before the marker that labels it, and the SetFont code closes the
    /// group.
    /// </summary>
    private NamedItem3 WriteFont(StyledText textRun)
    {
        NamedItem3 font = GetFontEntry(textRun.GetFont());
        GetWriter().WriteString(font.Name());
        GetWriter().WriteEnumValue(RecordMarker.FontName);
        GetWriter().WriteUShort((ushort) 590);
        GetWriter().WriteEnumValue(RecordMarker.SymbolSet);
        GetWriter().WriteFloat(textRun.GetFont().GetFontSize());
        GetWriter().WriteEnumValue(RecordMarker.CharSize);
        GetWriter().WriteEnum(RecordCode.SetFont);
        return font;
    }

    private NamedItem3 GetFontEntry(SizedFont font)
    {
        return coordinator.GetHandler().GetOrCreateFont(font);
    }

    private static void FillGlyphs(StyledText textRun, ushort[] glyphArray,
        ushort[] advanceArray)
    {
        int i = 0;
        using (var codePoints = new CodePointEnumerator(textRun.GetText()))
        {
            foreach (int codePoint in codePoints)
            {
                // Code points outside 0..65535 do not fit a ushort and become glyph 0. For
                // example, U+1F600 is stored as 0, but its advance is still looked up from the
                // real code point.
                glyphArray[i] = codePoint > 65535 || codePoint < 0 ? (ushort) 0 : (ushort) codePoint;

                // Convert.ToUInt16 throws an OverflowException if the width is negative or above
                // 65535.
                advanceArray[i] = Convert.ToUInt16(textRun.GetFont().GetGlyphWidth(codePoint));
                i++;
            }
        }
    }

    private void EmitGlyphs(PointF point, ushort[] glyphArray, ushort[] advances, bool outline, ArgbColor3 color)
    {
        coordinator.GetDispatcher().ApplyColor(color, outline);
        if (outline)
        {
            coordinator.GetDispatcher().ApplyColor(false);
        }
        MoveCursor(point);
        GetWriter().WriteUShortArray(glyphArray);
        GetWriter().WriteEnumValue(RecordMarker.TextData);
        // Advances are written only when supplied; the per-glyph path passes null, so each single
        // glyph gets no spacing record.
        if (advances != null && advances.Length > 0)
        {
            GetWriter().WriteUShortArray(advances);
            GetWriter().WriteEnumValue(RecordMarker.XSpacingData);
        }
        // A fill ends with a Text record, while an outline is written as a text path that is then
        // closed and painted.
        if (!outline)
        {
            GetWriter().WriteEnum(RecordCode.Text);
            return;
        }
        GetWriter().WriteEnum(RecordCode.TextPath);
        GetWriter().WriteEnum(RecordCode.CloseSubPath);
        GetWriter().WriteEnum(RecordCode.PaintPath);
    }

    private void EmitGlyphs(StyledText textRun, ushort[] glyphArray,
        ushort[] advanceArray, bool outline, ArgbColor3 color)
    {
        int i = 0;
        float shift = 0;
        using (var codePoints = new CodePointEnumerator(textRun.GetText()))
        {
            foreach (int _ in codePoints)
            {
                // shift is the sum of the advances of all earlier glyphs. With advances 10, 12 and
                // 8, the three glyphs sit at offsets 0, 10 and 22 before the transform.
                shift += i == 0 ? 0 : advanceArray[i - 1];
                // The untransformed pen moves only along X from the run's location; the transform
                // then maps that point, so rotated or skewed runs follow the transform glyph by
                // glyph.
                PointF point =
                    textRun.Format().TransformPoint(new PointF(textRun.GetLocation().X + shift, textRun.GetLocation().Y));
                EmitGlyphs(point, new[] {glyphArray[i]}, null, outline, color);
                i++;
            }
        }
    }

    private void MoveCursor(PointF point)
    {
        // The cursor record places the glyph records that follow at this point.
        GetWriter().WritePoint(point);
        GetWriter().WriteEnumValue(RecordMarker.Point);
        GetWriter().WriteEnum(RecordCode.SetCursor);
    }

    private BinaryRecordWriter GetWriter()
    {
        return coordinator.GetCore();
    }
}
