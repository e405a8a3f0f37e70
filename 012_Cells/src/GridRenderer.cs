/*
 * Draws the parts of a grid cell onto a GDI+ Graphics: background fills, Base64 and in-memory
 * images, up to six border lines, and text that is aligned, measured, rotated or padded to fit.
 * BuildBorders turns a Style into the six-slot StyledItem array that DrawCellBorders consumes.
 * ComputeTextLayout fills a caller's StringFormat and text rectangle for DrawRotatedText to use.
 * The measuring helpers all rest on MeasureCharacterRanges inside a 1000 by 1000 layout box.
 * BuildCellText uses them to pick how many fill characters fit in the visible width, and falls
 * back to a run of '#' when even the bare text is too wide.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using Aspose.Cells.GridDesktop;

internal sealed class GridRenderer {
    /// <summary>
    /// A clip rectangle with zero or negative width or height means "no clip". The brush is
    /// disposed here, so the caller gives up ownership and must not use it again.
    /// </summary>
    public static void FillCellBackground(Graphics g, Rectangle rect, Rectangle clipRect, Brush backbrush) {
        if (clipRect.Width > 0 && clipRect.Height > 0) {
            g.SetClip(clipRect);
        }
        g.FillRectangle(backbrush, rect);
        if (clipRect.Width > 0 && clipRect.Height > 0) {
            g.ResetClip();
        }
        backbrush.Dispose();
    }
    /// <summary>
    /// Decodes imageData from Base64 and draws it scaled into the given box. Input that is not
    /// valid Base64 makes Convert.FromBase64String throw before anything is drawn.
    /// </summary>
    internal static void DrawBase64Image(
      Graphics g,
      string imageData,
      int x,
      int y,
      int width,
      int height) {
        Image image = null;
        using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(imageData))) {
            Image image1 = Image.FromStream(memoryStream);
            image = image1;
            g.DrawImage(image, x, y, width, height);
            image.Dispose();
        }
    }
    /// <summary>
    /// Builds six entries, indexed by casting 0 to 5 to BorderType. With no style, every entry
    /// starts as None in black. On a row header whose style is null or has an empty Color, the
    /// first four entries that are still None become Thin lines in the given colour.
    /// </summary>
    public static StyledItem[] BuildBorders(Style style, Color color, bool rowHeader) {
        StyledItem[] borderInfoArray = new StyledItem[6];
        if (style != null) {
            for (int index = 0; index < 6; ++index) {
                borderInfoArray[index].Key = style.GetBorderLine((BorderType)index);
                borderInfoArray[index].Color = style.GetBorderColor((BorderType)index);
            }
        } else {
            for (int index = 0; index < 6; ++index) {
                borderInfoArray[index].Key = BorderStyle2.None;
                borderInfoArray[index].Color = Color.Black;
            }
        }
        for (int index = 0; index < 4; ++index) {
            if (borderInfoArray[index].Key == BorderStyle2.None && rowHeader && (style == null || style.Color.IsEmpty)) {
                borderInfoArray[index].Key = BorderStyle2.Thin;
                borderInfoArray[index].Color = color;
            }
        }
        return borderInfoArray;
    }
    /// <summary>
    /// Slots 0 to 3 are drawn as the left, right, top and bottom edges, slot 4 as the diagonal from
    /// top-left to bottom-right, and slot 5 from bottom-left to top-right. Nothing is drawn for an
    /// empty rect or an array that does not hold exactly six entries.
    /// </summary>
    public static void DrawCellBorders(
      Graphics g,
      Rectangle rect,
      Rectangle clipRect,
      StyledItem[] borders,
      bool rowHeader) {
        // The swap happens before the size check and in place, so the caller's array keeps slots 0
        // and 1 exchanged even when the method returns early.
        if (rowHeader) {
            StyledItem borderInfo = borders[0];
            borders[0] = borders[1];
            borders[1] = borderInfo;
        }
        if (rect.Height == 0 || rect.Width == 0 || borders.Length != 6) {
            return;
        }
        DashStyle dashStyle = DashStyle.Solid;
        float width = 0.0f;
        // One pen serves every side. Each branch sets its dash style, colour and width before
        // drawing, so no setting leaks from one side to the next.
        Pen pen = new Pen(Color.Black);
        if (clipRect.Width > 0 && clipRect.Height > 0) {
            g.SetClip(clipRect);
        }
        if (borders[0].Key != BorderStyle2.None) {
            Style.MapBorderLine(borders[0].Key, ref dashStyle, ref width);
            pen.DashStyle = dashStyle;
            pen.Color = borders[0].Color;
            pen.Width = width;
            PointF pointF1;
            PointF pointF2;
            // A line wider than one pixel is moved inward by half its width so the whole stroke
            // stays inside the cell. For example, with width 3 the left edge is drawn at Left +
            // 1.5.
            if (width > 1f) {
                pointF1 = new PointF(rect.Left + width / 2f, rect.Bottom);
                pointF2 = new PointF(rect.Left + width / 2f, rect.Top);
            } else {
                pointF1 = new PointF(rect.Left, rect.Bottom);
                pointF2 = new PointF(rect.Left, rect.Top);
            }
            if (borders[0].Key != BorderStyle2.Double) {
                g.DrawLine(pen, pointF1, pointF2);
            } else {
                PointF pt1 = new PointF(rect.Left + 1f, rect.Bottom);
                pointF2 = new PointF(rect.Left + 1f, rect.Top);
                g.DrawLine(pen, pt1, pointF2);
            }
        }
        if (borders[1].Key != BorderStyle2.None) {
            Style.MapBorderLine(borders[1].Key, ref dashStyle, ref width);
            pen.DashStyle = dashStyle;
            pen.Color = borders[1].Color;
            pen.Width = width;
            PointF pointF1;
            PointF pointF2;
            if (width > 1f) {
                pointF1 = new PointF(rect.Right, rect.Bottom);
                pointF2 = new PointF(rect.Right, rect.Top);
            } else {
                pointF1 = new PointF(rect.Right, rect.Bottom);
                pointF2 = new PointF(rect.Right, rect.Top);
            }
            if (borders[1].Key != BorderStyle2.Double) {
                g.DrawLine(pen, pointF1, pointF2);
            } else {
                PointF pt1 = new PointF(rect.Right - 1f, rect.Bottom);
                pointF2 = new PointF(rect.Right - 1f, rect.Top);
                g.DrawLine(pen, pt1, pointF2);
            }
        }
        if (borders[2].Key != BorderStyle2.None) {
            Style.MapBorderLine(borders[2].Key, ref dashStyle, ref width);
            pen.DashStyle = dashStyle;
            pen.Color = borders[2].Color;
            pen.Width = width;
            PointF pointF1;
            PointF pointF2;
            if (width > 1f) {
                pointF1 = new PointF(rect.Left, rect.Top + width / 2f);
                pointF2 = new PointF(rect.Right, rect.Top + width / 2f);
            } else {
                pointF1 = new PointF(rect.Left, rect.Top);
                pointF2 = new PointF(rect.Right, rect.Top);
            }
            if (borders[2].Key != BorderStyle2.Double) {
                g.DrawLine(pen, pointF1, pointF2);
            } else {
                PointF pt1 = new PointF(rect.Left, rect.Top + 1f);
                pointF2 = new PointF(rect.Right, rect.Top + 1f);
                g.DrawLine(pen, pt1, pointF2);
            }
        }
        if (borders[3].Key != BorderStyle2.None) {
            Style.MapBorderLine(borders[3].Key, ref dashStyle, ref width);
            pen.DashStyle = dashStyle;
            pen.Color = borders[3].Color;
            pen.Width = width;
            PointF pointF1;
            PointF pointF2;
            if (width > 1f) {
                pointF1 = new PointF(rect.Left, rect.Bottom);
                pointF2 = new PointF(rect.Right, rect.Bottom);
            } else {
                pointF1 = new PointF(rect.Left, rect.Bottom);
                pointF2 = new PointF(rect.Right, rect.Bottom);
            }
            if (borders[3].Key != BorderStyle2.Double) {
                g.DrawLine(pen, pointF1, pointF2);
            } else {
                PointF pt1 = new PointF(rect.Left, rect.Bottom - 1f);
                pointF2 = new PointF(rect.Right, rect.Bottom - 1f);
                g.DrawLine(pen, pt1, pointF2);
            }
        }
        // The diagonals get neither the half-width shift nor the Double handling; each is a single
        // corner-to-corner line.
        if (borders[4].Key != BorderStyle2.None) {
            Style.MapBorderLine(borders[4].Key, ref dashStyle, ref width);
            pen.DashStyle = dashStyle;
            pen.Color = borders[4].Color;
            pen.Width = width;
            PointF pointF1 = new Point(rect.Left, rect.Top);
            PointF pointF2 = new Point(rect.Right, rect.Bottom);
            g.DrawLine(pen, pointF1, pointF2);
        }
        if (borders[5].Key != BorderStyle2.None) {
            Style.MapBorderLine(borders[5].Key, ref dashStyle, ref width);
            pen.DashStyle = dashStyle;
            pen.Color = borders[5].Color;
            pen.Width = width;
            PointF pointF1 = new Point(rect.Left, rect.Bottom);
            PointF pointF2 = new Point(rect.Right, rect.Top);
            g.DrawLine(pen, pointF1, pointF2);
        }
        if (clipRect.Width > 0 && clipRect.Height > 0) {
            g.ResetClip();
        }
        pen.Dispose();
    }
    /// <summary>
    /// When the image is no larger than the cell in a dimension, rect shrinks to the image size, so
    /// the image is drawn unscaled at the top-left corner. When it is larger, it is scaled down to
    /// the cell. rect is a struct copy, so the caller's rectangle is not changed.
    /// </summary>
    public static void DrawImageInCell(
      Graphics g,
      Rectangle rect,
      Rectangle clip,
      Image image) {
        if (image == null) {
            return;
        }
        int width = image.Width;
        int height = image.Height;
        if (width <= rect.Width) {
            rect.Width = width;
        }
        if (height <= rect.Height) {
            rect.Height = height;
        }
        if (clip.Width > 0 && clip.Height > 0) {
            g.SetClip(clip);
        }
        g.DrawImage(image, rect, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
        if (clip.Width > 0 && clip.Height > 0) {
            g.ResetClip();
        }
    }
    /// <summary>
    /// Writes alignment and wrap flags into the caller's StringFormat and returns the width to use.
    /// FormatFlags are combined with OR, so flags already on a reused format stay set.
    /// </summary>
    public static void ComputeTextLayout(
      Graphics g,
      Rectangle rect,
      string str,
      int halign,
      int valign,
      bool wordWrap,
      int indentlevel,
      TextDirectionType direction,
      Font font,
      ref float width,
      ref RectangleF resultrect,
      ref StringFormat format) {
        width = rect.Width;
        format.Trimming = StringTrimming.None;
        // Any nonzero indent level sets the alignments and returns early, leaving width at
        // rect.Width and resultrect untouched. A negative level maps halign and valign to the
        // opposite ends from a positive one. For example, halign 0 gives Far when the level is
        // positive and Near when it is negative.
        if (indentlevel != 0) {
            if (!wordWrap) {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            if (indentlevel > 0) {
                switch (halign) {
                    case 0:
                        format.Alignment = StringAlignment.Far;
                        break;
                    case 1:
                        format.Alignment = StringAlignment.Center;
                        break;
                    default:
                        format.Alignment = StringAlignment.Near;
                        break;
                }
                switch (valign) {
                    case 1:
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case 3:
                        format.LineAlignment = StringAlignment.Far;
                        break;
                    default:
                        format.LineAlignment = StringAlignment.Center;
                        break;
                }
            } else {
                switch (halign) {
                    case 0:
                        format.Alignment = StringAlignment.Near;
                        break;
                    case 1:
                        format.Alignment = StringAlignment.Center;
                        break;
                    default:
                        format.Alignment = StringAlignment.Far;
                        break;
                }
                switch (valign) {
                    case 1:
                        format.LineAlignment = StringAlignment.Far;
                        break;
                    case 3:
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    default:
                        format.LineAlignment = StringAlignment.Center;
                        break;
                }
            }
            return;
        } else {
            // With no indent, the horizontal Alignment is taken from valign and the vertical
            // LineAlignment from halign. For example, valign 2 with halign 0 gives Center
            // alignment with Near line alignment.
            switch (valign) {
                case 0:
                case 1:
                    format.Alignment = StringAlignment.Near;
                    break;
                case 2:
                    format.Alignment = StringAlignment.Center;
                    break;
                default:
                    format.Alignment = StringAlignment.Far;
                    break;
            }
            switch (halign) {
                case 0:
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case 1:
                    format.LineAlignment = StringAlignment.Center;
                    break;
                default:
                    format.LineAlignment = StringAlignment.Far;
                    break;
            }
            // Right-to-left text sets the RTL flag and forces Alignment to Near, whatever valign
            // chose.
            if (direction == TextDirectionType.RightToLeft) {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                format.Alignment = StringAlignment.Near;
            }
        }
        if (wordWrap) {
            width = rect.Width;
            resultrect = rect;
        } else {
            format.FormatFlags |= StringFormatFlags.NoWrap;
            width = MeasureTextWidth(g, str, font);
            RectangleF rectangleF = rect;
            rectangleF.Width = width;
            resultrect = rectangleF;
        }
    }
    /// <summary>
    /// Only the sign of rotation matters: any positive value draws the text turned -90 degrees
    /// (reading bottom to top), and any negative value turns it +90 degrees. clipRect is applied
    /// only for unrotated text.
    /// </summary>
    public static void DrawRotatedText(
      Graphics g,
      RectangleF rect,
      RectangleF clipRect,
      string drawString,
      StringFormat sf,
      Font fnt,
      Color foreground,
      int rotation) {
        Brush brush = new SolidBrush(foreground);
        if (rotation == 0) {
            g.SetClip(clipRect);
            g.DrawString(drawString, fnt, brush, rect, sf);
            g.ResetClip();
        } else if (rotation > 0) {
            GraphicsState state = g.Save();
            // The origin moves to the bottom-left corner before turning, and the layout rectangle
            // swaps width and height. For example, a 20 by 100 cell becomes a 100 by 20 box along
            // the rotated axis.
            g.TranslateTransform(rect.Left, rect.Top + rect.Height);
            g.RotateTransform(-90f);
            rect = new RectangleF(0.0f, 0.0f, rect.Height, rect.Width);
            g.DrawString(drawString, fnt, brush, rect, sf);
            // Save and Restore bring back the transform and clip that were in place before the
            // call.
            g.ResetTransform();
            g.Restore(state);
        } else {
            GraphicsState state1 = g.Save();
            g.TranslateTransform(rect.Left + rect.Width, rect.Top);
            g.RotateTransform(90f);
            rect = new RectangleF(0.0f, 0.0f, rect.Height, rect.Width);
            g.DrawString(drawString, fnt, brush, rect, sf);
            g.ResetTransform();
            g.Restore(state1);
        }
        brush.Dispose();
    }
    /// <summary>
    /// Fills a green right triangle with 8-pixel legs in the top-left corner of the rectangle.
    /// </summary>
    public static void DrawTriangleMarker(Graphics g, RectangleF rectangle) {
        SolidBrush solidBrush1 = new SolidBrush(Color.Green);
        PointF pt1 = new PointF(rectangle.Left, rectangle.Top);
        PointF pt2 = new PointF(rectangle.Left, rectangle.Top + 8f);
        PointF pt3 = new PointF(rectangle.Left + 8f, rectangle.Top);
        PointF[] points = new PointF[3] { pt1, pt2, pt3 };
        g.FillPolygon(solidBrush1, points);
        solidBrush1.Dispose();
    }
    /// <summary>
    /// Measures within a fixed 1000 by 1000 box, so text wider than 1000 units wraps or is cut off
    /// inside the measurement.
    /// </summary>
    public static RectangleF MeasureText(
      Graphics g,
      string str,
      Font font) {
        return GridRenderer.MeasureTextBounds(g, str, font, new RectangleF(0.0f, 0.0f, 1000f, 1000f));
    }
    /// <summary>
    /// Measures one character range that covers the whole string and returns the bounds of the
    /// first region. Each Region and the StringFormat are disposed before returning.
    /// </summary>
    public static RectangleF MeasureTextBounds(
      Graphics g,
      string str,
      Font font,
      RectangleF rect) {
        StringFormat format = new StringFormat();
        format.SetMeasurableCharacterRanges(new CharacterRange[1] { new CharacterRange(0, str.Length) });
        Region[] regions = g.MeasureCharacterRanges(str, font, rect, format);
        RectangleF bounds = regions[0].GetBounds(g);
        foreach (Region region in regions) {
            region.Dispose();
        }
        format.Dispose();
        return bounds;
    }
    /// <summary>
    /// Rounds up through truncation: a right edge of 41.3 gives (int)42.3 = 42.
    /// </summary>
    public static int MeasureTextWidth(Graphics g, string str, Font font) {
        return (int)(GridRenderer.MeasureText(g, str, font).Right + 1f);
    }
    /// <summary>
    /// Draws str followed by "#" so that the measured text ends at the right edge of a 32-by-1
    /// bitmap. The offset of -font.Height / 2 puts the bitmap's single row through the middle of
    /// the glyphs. Each all-white column at the right end is then taken off the measured width,
    /// which removes trailing blank space from the result.
    /// </summary>
    public static int MeasureTextLength(Graphics g, string str, Font font) {
        Bitmap image = new Bitmap(32, 1, g);
        SizeF size = GridRenderer.MeasureText(g, str, font).Size;
        int width = (int)size.Width;
        using (Graphics graphics = Graphics.FromImage(image)) {
            graphics.Clear(Color.White);
            graphics.DrawString(str + "#", font, Brushes.Black, 32 - width, -font.Height / 2);
            // The scan runs from column 31 leftward and stops at the first column whose red
            // channel is not 255.
            for (int index = 31; index >= 0; --index) {
                if (image.GetPixel(index, 0).R != 255) {
                    break;
                }
                --width;
            }
        }
        image.Dispose();
        return width;
    }
    /// <summary>
    /// Converts degrees to radians: 90 gives Math.PI / 2.
    /// </summary>
    public static double ToRadians(double angle) {
        return Math.PI / 180.0 * angle;
    }
    /// <summary>
    /// texts is read as prefix [0], suffix [1], fill character source [2], and optional outer parts
    /// [3] and [4]. It must hold at least five entries, and texts[2] must not be empty. The sign of
    /// style.Rotation is ignored.
    /// </summary>
    internal static string BuildCellText(
      Graphics g,
      Rectangle rect,
      Rectangle clipRect,
      string drawString,
      string[] texts,
      Style style,
      int cellhorizalign,
      Font font) {
        double num1 = 0.0;
        int num2 = style.Rotation;
        if (num2 < 0) {
            num2 = -num2;
        }
        double num3 = Math.Sin(GridRenderer.ToRadians(num2));
        // The available length is the clip width for unrotated text, or else the clip height
        // divided by the sine of the angle. For example, rotation 30 with a clip height of 40
        // gives 40 / 0.5 = 80.
        if (num2 == 0) {
            num1 = clipRect.Width;
        } else {
            double num4 = num3;
            double y = clipRect.Height / num4;
            num1 = y;
        }
        char c = texts[2][0];
        int resultIndex = 0;
        string str = GridRenderer.FormatStringWithFormat(texts, c, 0);
        int num5 = GridRenderer.MeasureTextWidth(g, str, font);
        // When the bare text fits, the search for a fill count runs from 0 up to half the spare
        // pixels. For example, 80 available and 50 measured gives an upper bound of 15. A bound of
        // 0 keeps the count at 0.
        if (num5 < num1) {
            int num4 = (int)((num1 - num5) / 2.0);
            if (num4 > 0) {
                resultIndex = GridRenderer.FindIndex(g, texts, font, num1, c, 0, num4);
            }
            return GridRenderer.GetResultString(texts, c, resultIndex);
        }
        // When even the unpadded text is too wide, the cell shows as many '#' characters as fit.
        // For example, 50 pixels with a 7-pixel '#' gives 7 of them.
        int oneWith = GridRenderer.MeasureTextWidth(g, "#", font);
        return GridRenderer.FormatStringWithFormat('#', (int)(num1 / oneWith));
    }
    /// <summary>
    /// Builds texts[3] + prefix + index copies of ch + suffix + texts[4], leaving out either outer
    /// part when it is null. This is the exact string that gets measured.
    /// </summary>
    private static string FormatStringWithFormat(string[] text, char ch, int index) {
        string str1 = text[0] + GridRenderer.FormatStringWithFormat(ch, index) + text[1];
        if (text[3] != null) {
            str1 = text[3] + str1;
        }
        if (text[4] != null) {
            str1 += text[4];
        }
        return str1;
    }
    private static string GetResultString(string[] text, char ch, int resultIndex) {
        string str = text[0] + GridRenderer.FormatStringWithFormat(ch, resultIndex) + text[1];
        if (text[3] != null) {
            str = "a" + str;
        }
        if (text[4] != null) {
            str += "a";
        }
        return str;
    }
    /// <summary>
    /// Bisects [start, end) and returns the largest count whose string measures narrower than
    /// clipwidth, assuming width grows with the count. It stops when the range holds a single
    /// value. For example, with start 0 and end 15 it tests 7 first, then moves to [7, 15) if that
    /// fits or [0, 7) if not.
    /// </summary>
    private static int FindIndex(
      Graphics g,
      string[] text,
      Font font,
      double clipwidth,
      char ch,
      int start,
      int end) {
        if (start + 1 == end) {
            return start;
        }
        string s = GridRenderer.FormatStringWithFormat(text, ch, (start + end) / 2);
        return GridRenderer.MeasureTextWidth(g, s, font) < clipwidth ? GridRenderer.FindIndex(g, text, font, clipwidth, ch, (start + end) / 2, end) : GridRenderer.FindIndex(g, text, font, clipwidth, ch, start, (start + end) / 2);
    }
    /// <summary>
    /// A zero or negative length gives an empty string.
    /// </summary>
    private static string FormatStringWithFormat(char ch, int length) {
        if (length == 0) {
            return string.Empty;
        }
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = 0; index < length; ++index) {
            stringBuilder.Append(ch);
        }
        return stringBuilder.ToString();
    }
}
