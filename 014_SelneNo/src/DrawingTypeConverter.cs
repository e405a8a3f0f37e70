/*
 * Converts points, sizes, rectangles, matrices, colors, pens and fonts between System.Drawing or
 * Transform2D, ArgbColor and PenStyle2 values and the SelneNo imaging types, and lays out text on
 * a System.Drawing.Graphics one character at a time. The pen converters use BrushConverter2 for
 * the brush and the matrix converters for the transform. The font helpers start from a
 * System.Drawing font built by FontFactory. For text, DrawAndMeasureString walks the string, gets
 * each glyph's box from MeasureCharacter, breaks lines on overflow or newline and passes each
 * finished line to DrawCharacters. MeasureString runs the same walk with no brush, so nothing is
 * drawn.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class DrawingTypeConverter
{
    //PointF
    public static SelneNo.PointF ToImagingPoint(System.Drawing.PointF r)
    {
        return new SelneNo.PointF(r.X, r.Y);
    }
    //Point
    public static SelneNo.Point ToImagingPoint(System.Drawing.Point r)
    {
        return new SelneNo.Point(r.X, r.Y);
    }
    //Rectangle f
    public static SelneNo.RectangleF ToImagingRectangleF(System.Drawing.RectangleF r)
    {
        return new SelneNo.RectangleF(DrawingTypeConverter.ToImagingPoint(r.Location), new SelneNo.SizeF(r.Size.Width, r.Size.Height));
    }
    //Rectangle
    public static SelneNo.Rectangle ToImagingRectangle(System.Drawing.Rectangle r)
    {
        return new SelneNo.Rectangle(DrawingTypeConverter.ToImagingPoint(r.Location), new SelneNo.Size(r.Size.Width, r.Size.Height));
    }
    //PointF[]
    public static SelneNo.PointF[] ToImagingPointArray(System.Drawing.PointF[] gdipointf)
    {
        // A null input array yields an empty array rather than null, so callers can enumerate the
        // result without a check.
        List<SelneNo.PointF> rv = new List<SelneNo.PointF>();
        if (gdipointf != null)
        {
            foreach (var it in gdipointf)
            {
                rv.Add(new SelneNo.PointF(it.X, it.Y));
            }
        }
        return rv.ToArray();
    }
    //SizeF
    public static SelneNo.SizeF ToImagingSize(System.Drawing.SizeF sizeF)
    {
        return new SelneNo.SizeF(sizeF.Width, sizeF.Height);
    }
    //Size
    public static SelneNo.Size ToImagingSize(System.Drawing.Size size)
    {
        return new SelneNo.Size(size.Width, size.Height);
    }
    //Matrix
    public static SelneNo.Matrix ToImagingMatrix(Transform2D m)
    {
        // FromImagingMatrix hands the six Elements back to Transform2D by position, 0 through 5.
        return new SelneNo.Matrix(m.ScaleX, m.ShearY, m.ShearX, m.ScaleY, m.OffsetX, m.OffsetY);
    }
    public static Transform2D FromImagingMatrix(SelneNo.Matrix m)
    {
        float[] elements = m.Elements;
        return new Transform2D(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
    }
    #region Color *************
    //Color
    public static SelneNo.Color ToImagingColor(ArgbColor color)
    {
        // An empty color maps to Empty instead of to a color built from its ARGB value, so the
        // empty state survives the conversion.
        if (!color.IsEmpty())
            return SelneNo.Color.FromArgb(color.ToArgb());
        return SelneNo.Color.Empty;
    }
    //ArgbColor
    public static ArgbColor FromImagingColor(SelneNo.Color color)
    {
        // There is no empty check in this direction; the ARGB value is passed straight to the
        // ArgbColor constructor.
        return new ArgbColor(color.ToArgb());
    }
    #endregion
    #region Pen ***************
    //Pen
    public static SelneNo.Pen ToImagingPen(PenStyle2 gliborigpen)
    {
        // Each enum is converted by a plain cast, which carries the numeric value across, so the
        // members of the paired enum types must match value for value.
        SelneNo.Pen rv = new SelneNo.Pen(BrushConverter2.ToImagingBrush(gliborigpen.GetBrush()))
        {
            Width = gliborigpen.GetWidth(),
            StartCap = (SelneNo.LineCap)gliborigpen.GetStartCap(),
            EndCap = (SelneNo.LineCap)gliborigpen.GetEndCap(),
            LineJoin = (SelneNo.LineJoin)gliborigpen.GetLineJoin(),
            MiterLimit = gliborigpen.GetMiterLimit(),
            DashOffset = gliborigpen.GetDashOffset(),
            DashCap = (SelneNo.DashCap)gliborigpen.GetDashCap(),
            Alignment = (SelneNo.PenAlignment)gliborigpen.GetAlignment(),
            DashStyle = (SelneNo.DashStyle)gliborigpen.GetDashStyle(),
        };

        // The transform is copied only when one is set; otherwise the new pen keeps its own.
        if (gliborigpen.GetTransform() != null)
        {
            rv.Transform = ToImagingMatrix(gliborigpen.GetTransform());
        }
        // The dash pattern is copied only for the custom dash style; with any other style the
        // pen's pattern is left as created.
        if (gliborigpen.GetDashStyle() == System.Drawing.Drawing2D.DashStyle.Custom)
        {
            rv.DashPattern = gliborigpen.GetDashPattern();
        }
        // This test reads rv.Alignment, so it depends on Alignment being set in the initializer
        // above; an inset pen gets no compound array even when the source pen has one.
        if (gliborigpen.GetCompoundArray().Length != 0 && rv.Alignment != SelneNo.PenAlignment.Inset)
        {
            rv.CompoundArray = gliborigpen.GetCompoundArray();
        }
        return rv;
    }
    //PenStyle2
    public static PenStyle2 FromImagingPen(SelneNo.Pen gdiorigpen)
    {
        // Sets each property in the same order as ToImagingPen, with the same casts and the same
        // conditions for transform, dash pattern and compound array.
        PenStyle2 rv = new PenStyle2(BrushConverter2.FromImagingBrush(gdiorigpen.Brush));
        rv.SetWidth(gdiorigpen.Width);
        rv.SetStartCap((System.Drawing.Drawing2D.LineCap)gdiorigpen.StartCap);
        rv.SetEndCap((System.Drawing.Drawing2D.LineCap)gdiorigpen.EndCap);
        rv.SetLineJoin((System.Drawing.Drawing2D.LineJoin)gdiorigpen.LineJoin);
        rv.SetMiterLimit(gdiorigpen.MiterLimit);
        rv.SetDashOffset(gdiorigpen.DashOffset);
        rv.SetDashCap((System.Drawing.Drawing2D.DashCap)gdiorigpen.DashCap);
        rv.SetAlignment((Aspose.Drawing.DrPenAlignment)gdiorigpen.Alignment);
        rv.SetDashStyle((System.Drawing.Drawing2D.DashStyle)gdiorigpen.DashStyle);

        if (gdiorigpen.Transform != null)
        {
            rv.SetTransform(FromImagingMatrix(gdiorigpen.Transform));
        }
        if (gdiorigpen.DashStyle == SelneNo.DashStyle.Custom)
        {
            rv.SetDashPattern(gdiorigpen.DashPattern);
        }
        // Alignment must already be set on rv because this test reads it back; a null or empty
        // compound array is skipped.
        if (gdiorigpen.CompoundArray != null && gdiorigpen.CompoundArray.Length != 0 && rv.GetAlignment() != Aspose.Drawing.DrPenAlignment.Inset)
        {
            rv.SetCompoundArray(gdiorigpen.CompoundArray);
        }
        return rv;
    }
    #endregion

    #region Font **************
    public static SelneNo.Font CreateFont(TextFont font, FontFileCleaner cleaner)
    {
        // An emSize of 1 keeps the factory font's size unchanged and reads it in points.
        return CreateFont(font, cleaner, 1.0F, SelneNo.GraphicsUnit.Point);
    }
    public static SelneNo.Font CreateFont(TextFont font, FontFileCleaner cleaner, float emSize, SelneNo.GraphicsUnit unit)
    {
        System.Drawing.Font fnt = FontFactory.CreateFont(font, cleaner);
        // emSize scales the factory font's size rather than replacing it, so a 12-unit font with
        // emSize 1.5 gives 18. The size is read in the unit passed in, whatever unit the factory
        // font has, and style and character set are carried over by numeric cast.
        return new SelneNo.Font(fnt.FontFamily.Name, fnt.Size * emSize,
            (SelneNo.FontStyle)fnt.Style,
            unit,
            (SelneNo.CharacterSet)(int)fnt.GdiCharSet);
    }
    #endregion
    #region DrawString **********************************************************

    /// <summary>
    /// Signature of the line-arranging closure in DrawAndMeasureString, which reads and updates
    /// that method's locals, so its result depends on their state at the moment it is called.
    /// </summary>
    private delegate SelneNo.SizeF LineLayoutCallback();

    public static SelneNo.SizeF MeasureString(System.Drawing.Graphics g, System.String s, System.Drawing.Font font, SelneNo.PointF point,
        SelneNo.SizeF layoutRectangleSize, SelneNo.StringFormat format)
    {
        // A null brush makes DrawCharacters skip drawing, so only the layout runs and its extent
        // is returned.
        return DrawAndMeasureString(g, s, font, point, layoutRectangleSize, format, null);
    }

    /// <summary>
    /// Lays the string out character by character, draws it when a brush is given and returns the occupied size.
    /// </summary>
    /// <param name="graphics">The graphics to measure and draw with.</param>
    /// <param name="text">The string.</param>
    /// <param name="font">The font.</param>
    /// <param name="origin">The origin of the layout area.</param>
    /// <param name="layoutSize">The size of the layout area.</param>
    /// <param name="format">The string format.</param>
    /// <param name="brush">The brush to draw with; nothing is drawn when null.</param>
    /// <returns>The size reached by the laid out text.</returns>
    public static SelneNo.SizeF DrawAndMeasureString(System.Drawing.Graphics graphics, System.String text, System.Drawing.Font font, SelneNo.PointF origin,
        SelneNo.SizeF layoutRectangleSize, SelneNo.StringFormat format, System.Drawing.Brush brush)
    {
        SelneNo.SizeF layoutSize = layoutRectangleSize;
        // On POSIX platforms the left bearing is ignored, so offsetX stays 0, and vertical text
        // uses a scaled character height.
        bool ignoreBearing = PlatformFlags2.IsPosixPlatform();
        bool vertical = (format.FormatFlags & SelneNo.StringFormatFlags.DirectionVertical) != 0;
        List<float> charOffsets = new List<float>();//left position of each character in the line
        float lineWidth = 0f;
        float lineTop = origin.Y;
        float bottomLimit = origin.Y + layoutSize.Height;
        float offsetX = 0f;
        string lineText = string.Empty;
        // The result is the far corner reached, in origin's coordinates, not a width and height
        // relative to origin; it starts at origin and only grows.
        SelneNo.SizeF resultSize = new SelneNo.SizeF(origin.X, origin.Y);
        SelneNo.RectangleF charBounds = default(SelneNo.RectangleF);

        // Positions and draws the current line from the captured locals, then returns resultSize
        // widened to cover that line.
        LineLayoutCallback arrangeLine = delegate
        {
            float horzpos = 0.0f;
            float top = lineTop - offsetX;
            // Near starts at origin.X minus the bearing. Center adds half the spare width, so with
            // a layout width of 100 and a 40-wide line the line starts 30 in. Far sets the line
            // flush right, 60 in.
            switch (format.Alignment)
            {
                case SelneNo.StringAlignment.Near:
                    horzpos = origin.X - offsetX;
                    break;
                case SelneNo.StringAlignment.Center:
                    horzpos = origin.X - offsetX + ((layoutSize.Width / 2.0f) - (lineWidth / 2.0f));
                    break;
                case SelneNo.StringAlignment.Far:
                    horzpos = origin.X - offsetX + layoutSize.Width - lineWidth;
                    break;
            }
            // Right-to-left lines reverse the offsets so each character starts where the next one
            // began, counted from the line's right end. With widths 10, 20 and 30 (offsets 0, 10
            // and 30, line width 60), Near alignment and no bearing, the offsets become 50, 30 and
            // 0.
            if ((format.FormatFlags & SelneNo.StringFormatFlags.DirectionRightToLeft) != 0 && charOffsets.Count > 0)// right to left text
            {
                float shift = format.Alignment != SelneNo.StringAlignment.Near ? format.CustomCharIdent.X : offsetX;
                float lastShift = format.Alignment == SelneNo.StringAlignment.Near ? offsetX : 0f;
                for (int i0 = 0; i0 < charOffsets.Count - 1; ++i0)
                {
                    charOffsets[i0] = (lineWidth - charOffsets[i0 + 1]) + shift;
                }
                charOffsets[charOffsets.Count - 1] = lastShift;
            }
            // Vertical text stacks lines upward from bottomLimit, one line height higher for each
            // line already laid out; horizontal text uses top.
            float tm = vertical
                ? bottomLimit - (lineTop - origin.Y) - (ignoreBearing ? (charBounds.Height / 0.75f) : charBounds.Height) - offsetX
                : top;

            DrawCharacters(graphics, lineText, font, new SelneNo.PointF(horzpos, tm), charOffsets, format, brush);

            // Example: origin (10, 20), Near alignment, bearing 2, a line width of 30 and a
            // character height of 12 give horzpos 8, top 18 and a line extent of (40, 32). The
            // larger of each coordinate is then kept against resultSize.
            var lineSize = new SelneNo.SizeF(horzpos + lineWidth + offsetX, top + charBounds.Height + offsetX);
            return new SelneNo.SizeF(lineSize.Width > resultSize.Width ? lineSize.Width : resultSize.Width,
                lineSize.Height > resultSize.Height ? lineSize.Height : resultSize.Height);
        };

        for (int i = 0; i < text.Length; ++i)
        {
            char test_char = text[i];
            charBounds = MeasureCharacter(test_char, font, layoutSize.Width, layoutSize.Height, graphics, format);
            float charwidth = lineWidth + charBounds.Width; // spot where this char ends
            // The bearing is taken only from a character measured while lineWidth is 0, and it
            // then applies to that whole line.
            if (lineWidth == 0.0f)
            {
                offsetX = ignoreBearing ? 0f : charBounds.X;
            }
            // A line breaks when the character would pass the layout width and the line is not
            // empty, so one over-wide character still gets placed. A newline always breaks, even
            // on an empty line, which produces a blank line.
            if (charwidth > layoutSize.Width && (lineWidth != 0) || test_char == '\n')
            {
                resultSize = arrangeLine();

                lineText = string.Empty;
                charOffsets.Clear();// reset as next char will be printed on next row
                lineWidth = 0.0f;
                // Every measured height is font.Size plus CustomCharIdent.Y, so lines advance by a
                // fixed step.
                lineTop = lineTop + charBounds.Height;

                // If the next line would not fit above bottomLimit, layout stops here and the rest
                // of the text is neither drawn nor measured.
                if (lineTop + charBounds.Height > bottomLimit)
                {
                    return resultSize;
                }
                if (test_char == '\n')
                {
                    // The newline character itself is never added to a line.
                    continue;
                }
            }
            lineText = lineText + test_char.ToString();
            // Each offset is the line width before that character, so offsets start at 0 and rise
            // by each measured width.
            charOffsets.Add(lineWidth);
            lineWidth = lineWidth + charBounds.Width;
        }

        // The last line, which has no terminating break, is arranged here. With empty text no
        // character is measured, charBounds stays default and nothing is drawn.
        return arrangeLine();
    }

    private static SelneNo.RectangleF MeasureCharacter(char ch, System.Drawing.Font font, float width, float height, System.Drawing.Graphics graphics, SelneNo.StringFormat format)
    {
        // Spaces are measured with MeasureString using the caller's format in GDI form and get an
        // X of 0; other characters use the single-range measurement below.
        if (ch == ' ')
        {
            System.Drawing.SizeF size = graphics.MeasureString(ch.ToString(), font, new System.Drawing.SizeF(width, height),
                SelneNo.Extensions.StringFormatExtensions.ToGdiStringFormat(format));
            return new SelneNo.RectangleF(0f, 0f, size.Width + format.CustomCharIdent.X, font.Size + format.CustomCharIdent.Y);
        }
        System.Drawing.RectangleF bounds;
        // This StringFormat carries only NoClip, not the caller's format, plus one range covering
        // the character; every returned Region is disposed once its bounds are read.
        using (System.Drawing.StringFormat measureFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip))
        {
            measureFormat.SetMeasurableCharacterRanges(new System.Drawing.CharacterRange[] { new System.Drawing.CharacterRange(0, 1) });
            System.Drawing.Region[] regions = graphics.MeasureCharacterRanges(ch.ToString(), font,
                new System.Drawing.RectangleF(0f, 0f, width, height), measureFormat);
            bounds = regions[0].GetBounds(graphics);
            foreach (System.Drawing.Region region in regions)
            {
                region.Dispose();
            }
        }
        // On both paths the height ignores the measured bounds and is font.Size plus
        // CustomCharIdent.Y, and CustomCharIdent.X is added to every width, which spaces the
        // characters apart.
        return new SelneNo.RectangleF(bounds.X, bounds.Y, bounds.Width + format.CustomCharIdent.X, font.Size + format.CustomCharIdent.Y);
    }

    private static void DrawCharacters(
        System.Drawing.Graphics dc
        , System.String s
        , System.Drawing.Font font
        , SelneNo.PointF point
        , List<float> originalchpos
        , SelneNo.StringFormat format
        , System.Drawing.Brush brush)
    {
        // Each character is drawn separately at point.X plus its own offset. originalchpos
        // therefore needs one entry per character of s, and the layout loop supplies this by
        // adding an offset with each character.
        if (brush != null && s.Length > 0)
        {
            int tmpcindex = 0;
            foreach (var it in s)
            {
                dc.DrawString(it.ToString()
                    , font
                    , brush
                    , point.X + originalchpos[tmpcindex++]
                    , point.Y);
            }
        }
    }
    #endregion
}
#pragma warning restore 1591
