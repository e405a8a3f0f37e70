/*
 * Two separate helpers: one bounds the visible glyphs of a CMX text block, the other reads and
 * writes an EMF create-pen record. The bounds code unions per-glyph rectangles in text space, maps
 * the box corners through the object's matrix, and passes them with the outline width to ClampMax
 * and ClampMin. It sets mergeBounds only when some glyph was found. The pen handler writes fields
 * in the order it reads them: pen index, then log pen.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class TextBlockOutlineBounds : BoundsCalculator3<CmxTextBlockSpec>
{
    public override void AccumulateBounds(CmxOutline outline, ref PointF pointLeftTop,
        ref PointF pointRightBottom, ref bool mergeBounds)
    {
        var font = CmxObjectContext.Font;
        RectangleF rect = RectangleF.Empty;
        for (int i = 0; i < CmxObjectContext.Text.Length; i++)
        {
            char ch = CmxObjectContext.Text[i];
            // Whitespace and control characters are skipped, so text made only of spaces leaves
            // rect empty and the caller's points stay untouched.
            if (char.IsWhiteSpace(ch) || char.IsControl(ch))
            {
                continue;
            }

            string str = CmxObjectContext.Text.Substring(i, 1);
            PointF glyphLocation = CmxObjectContext.CharLocations[i];
            // With a 12-unit font, a glyph located at Y 100 is measured from Y 97.
            glyphLocation.Y -= font.Size / 4;
            SizeF glyphSize = Graphics.MeasureCharacter(font, str);
            if (rect.IsEmpty)
            {
                rect = new RectangleF(glyphLocation, glyphSize);
            }
            else
            {
                rect = rect.UnionWith(new RectangleF(glyphLocation, glyphSize));
            }
        }

        if (rect.IsEmpty)
        {
            return;
        }

        // All four corners are transformed, so rotation or skew in the matrix still bounds the
        // whole box.
        PointF[] points = new PointF[4];
        points[0] = new PointF(rect.X, rect.Y);
        points[1] = new PointF(rect.Right, rect.Y);
        points[2] = new PointF(rect.Right, rect.Bottom);
        points[3] = new PointF(rect.X, rect.Bottom);
        CmxObjectContext.Matrix.TransformPoints(points);

        // Without an outline, there is no padding.
        float expansion = outline != null ? outline.LineWidth : 0;
        for (int i = 0; i < points.Length; ++i)
        {
            ClampMax(ref pointLeftTop, points[i].X, points[i].Y, expansion);
            ClampMin(ref pointRightBottom, points[i].X, points[i].Y, expansion);
        }

        mergeBounds = true;
    }
}

internal sealed class EmfCreatePenHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfCreatePen r = new EmfCreatePen(record);
        r.IhPen = reader.ReadInt32();
        r.LogPen = EmfLogPenCodec.ReadLogPen(reader);
        // The ref parameter hands the typed record back to the caller in place of the generic one.
        record = r;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        EmfCreatePen r = record as EmfCreatePen;
        writer.Write(r.IhPen);
        EmfLogPenCodec.WriteLogPen(writer, r.LogPen);
    }
}
