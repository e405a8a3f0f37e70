/*
 * Draws one text record onto a Graphics. Render first does an optional background fill. It then
 * decodes the bytes with the encoding chosen from the font charset and moves the origin with
 * AlignTextOrigin. Rotation and clipping are applied inside a saved graphics state. Text goes out
 * through DrawText as one string or character by character using mmz() advances. DrawText handles
 * transforms whose x and y scales differ. ComputeFitScale shrinks measured widths when the v() and
 * mlc() aspect ratios differ.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;

internal sealed class TextItemRenderer : ItemRenderer
{
    public TextItemRenderer()
    {
    }

    internal override void Render(RecordBase4 record, Graphics graphics, DrawOptions options)
    {
        TextItem textItem = (TextItem)record;
        // Bit 2 of mmv() fills mmw().msa() with the mmb() colour; it runs before the font check,
        // so the fill happens even when no font is selected.
        if (((ushort)textItem.mmv() & 2) > 0)
        {
            using (Brush fill = new SolidBrush(options.mmb()))
            {
                graphics.FillRectangle(fill, textItem.mmw().msa());
            }
        }
        if (options.mli() == null)
        {
            return;
        }
        Brush brush = new SolidBrush(options.mlk());
        StringFormat format = new StringFormat(StringFormat.GenericTypographic);
        // Flag 128 sets right-to-left, 2048 selects national digits for the invariant culture, and
        // 1024 turns substitution off for the current culture; with both 2048 and 1024, the later
        // call wins.
        if (((ushort)textItem.mmv() & 128) > 0)
        {
            format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }
        if (((ushort)textItem.mmv() & 2048) > 0)
        {
            format.SetDigitSubstitution(CultureInfo.InvariantCulture.LCID, StringDigitSubstitute.National);
        }
        if (((ushort)textItem.mmv() & 1024) > 0)
        {
            format.SetDigitSubstitution(CultureInfo.CurrentCulture.LCID, StringDigitSubstitute.None);
        }
        int newX = textItem.v();
        int newY = textItem.d();
        // When bit 1 of mlm() is set, the current position from mlo() replaces the record's own
        // coordinates.
        if ((options.mlm() & 1) == 1)
        {
            newX = options.mlo().X;
            newY = options.mlo().Y;
        }
        PointF graphicsPoint = new PointF(newX, newY);
        // Only the first c() bytes of mmy() are decoded.
        string str = TextItemRenderer.CharsetToEncoding(options.mli().mat()).GetString(textItem.mmy(), 0, (int)textItem.c());
        Font info = options.mli().maz();
        DataSource3 fontData = options.mli().mba();
        // The clip is set after Save, so the Restore at the end removes it for later
        // records.
        GraphicsState state = graphics.Save();
        // Bit 4 of mmv() clips to the same rectangle used for the fill.
        if (((ushort)textItem.mmv() & 4) > 0)
        {
            graphics.SetClip(textItem.mmw().msa(), CombineMode.Replace);
        }
        // Offsets are measured at the unrotated point, and the rotation below pivots on that same
        // point, so aligned text turns with it.
        PointF relativeOffset = TextItemRenderer.AlignTextOrigin(graphicsPoint, str, fontData, info.Size, graphics, options);
        float xTextOffset = relativeOffset.X - graphicsPoint.X;
        float yTextOffset = relativeOffset.Y - graphicsPoint.Y;
        // t() is negated and divided by 10, so 450 rotates by -45 degrees.
        if (options.mli().t() != 0)
        {
            Matrix rotation = new Matrix();
            rotation.RotateAt(-options.mli().t() / 10f, graphicsPoint);
            graphics.MultiplyTransform(rotation);
            rotation.Dispose();
        }
        // Each character is drawn at the running sum of mmz() entries. One entry is consumed per
        // byte the character takes in the charset encoding, so mmz() needs at least as many
        // entries as encoded bytes. With entries 10, 12 and 8, a one-byte character followed by a
        // two-byte one draws the second at 10 and ends at 30.
        if (textItem.mmz() != null && textItem.mmz().Length != 0)
        {
            int accumulator = 0;
            int charOffset = 0;
            int txtIndex = 0;
            while (txtIndex < str.Length)
            {
                TextItemRenderer.DrawText(graphics, str[txtIndex].ToString(), info, brush, PointF.Add(graphicsPoint, new SizeF(xTextOffset + accumulator, yTextOffset)), format);
                int length = TextItemRenderer.CharsetToEncoding(options.mli().mat()).GetByteCount(str[txtIndex].ToString());
                for (int charMsg = 0; charMsg < length; charMsg++)
                {
                    accumulator += textItem.mmz()[charOffset++];
                }
                txtIndex++;
            }
            // Only this per-character path moves the current position, by the summed advance; the
            // single-string path leaves it unchanged.
            if ((options.mlm() & 1) == 1)
            {
                options.c(new Point(newX + accumulator, newY));
            }
        }
        else
        {
            TextItemRenderer.DrawText(graphics, str, info, brush, new PointF(graphicsPoint.X + xTextOffset, graphicsPoint.Y + yTextOffset), format);
        }
        // Restore drops the clip and the rotation so later records start from the prior state.
        graphics.Restore(state);
        brush.Dispose();
        format.Dispose();
    }

    internal static void DrawText(Graphics graphics, string text, Font font, Brush brush, PointF point, StringFormat format)
    {
        // The saved matrix is put back in finally, so an exception while drawing does not leave
        // the fitted transform in place.
        Matrix matrix = graphics.Transform;
        try
        {
            float[] elements = matrix.Elements;
            // Elements 0 and 3 are the x and y scales; when they match within 0.0001, the text is
            // drawn as is.
            if (Math.Abs(elements[0] - elements[3]) < 0.0001)
            {
                graphics.DrawString(text, font, brush, (int)Math.Round(point.X), (int)Math.Round(point.Y), format);
                return;
            }
            // The x scale is replaced by the y scale so glyphs are not stretched, and the x
            // coordinate absorbs the ratio instead. With scales 2 and 1 and point.X 50, drawing at
            // 100 under scale 1 lands where 50 under scale 2 would.
            using (Matrix fitted = new Matrix(elements[3], elements[1], elements[2], elements[3], elements[4], elements[5]))
            {
                graphics.Transform = fitted;
            }
            int x = (int)Math.Round(point.X * elements[0] / elements[3]);
            int y = (int)Math.Round(point.Y);
            graphics.DrawString(text, font, brush, x, y, format);
        }
        finally
        {
            graphics.Transform = matrix;
            matrix.Dispose();
        }
    }

    /// <summary>
    /// Font units are scaled by emSize/mjh(). For example, at size 12 with mjh() 2048, 434 font
    /// units are about 2.54. mlm() value 24 shifts by mjt(), 8 alone by mjt()+descent, 6
    /// centres, and 2 right-aligns.
    /// </summary>
    internal static PointF AlignTextOrigin(PointF origin, string text, DataSource3 fontData, float fontSize, Graphics graphics, DrawOptions options)
    {
        float x = origin.X;
        float y = origin.Y;
        float emSize = fontSize;
        int hd = fontData.mjh();
        int scale = fontData.mjt();
        int descent = fontData.mjq();
        int lineSp = scale + descent;
        float lineHeight = emSize / hd;
        // Mask 24 is tested before 8 because it contains bit 8; testing 8 first would hide the 24
        // case.
        if ((options.mlm() & 24) == 24)
        {
            y -= scale * lineHeight;
        }
        else if ((options.mlm() & 8) == 8)
        {
            y -= lineSp * lineHeight;
        }
        // Measured width is scaled down by ComputeFitScale. Mask 6 is checked before 2 for the
        // same reason as above: a width of 40 centred moves x left by 20.
        float stringWidth = fontData.d(text, emSize) * TextItemRenderer.ComputeFitScale(options);
        if ((options.mlm() & 6) == 6)
        {
            x -= stringWidth / 2f;
        }
        else if ((options.mlm() & 2) == 2)
        {
            x -= stringWidth;
        }
        return new PointF(x, y);
    }

    internal static Encoding CharsetToEncoding(ColorModel charset)
    {
        // Charsets not listed keep UTF-8; the ANSI, DEFAULT and SYMBOL cases all resolve to code
        // page 1252.
        Encoding encoding = Encoding.UTF8;
        switch (charset)
        {
            case ColorModel.ANSI_CHARSET:
                encoding = CodePageProvider.d(1252);
                break;
            case ColorModel.DEFAULT_CHARSET:
                encoding = CodePageProvider.d(1252);
                break;
            case ColorModel.SYMBOL_CHARSET:
                encoding = CodePageProvider.d(1252);
                break;
            case ColorModel.MAC_CHARSET:
                encoding = CodePageProvider.d(10029);
                break;
            case ColorModel.SHIFTJIS_CHARSET:
                encoding = CodePageProvider.d(932);
                break;
            case ColorModel.HANGUL_CHARSET:
                encoding = CodePageProvider.d(949);
                break;
            case ColorModel.JOHAB_CHARSET:
                encoding = CodePageProvider.d(1361);
                break;
            case ColorModel.GB2312_CHARSET:
                encoding = CodePageProvider.d(936);
                break;
            case ColorModel.CHINESEBIG5_CHARSET:
                encoding = CodePageProvider.d(950);
                break;
            case ColorModel.GREEK_CHARSET:
                encoding = CodePageProvider.d(1253);
                break;
            case ColorModel.TURKISH_CHARSET:
                encoding = CodePageProvider.d(1254);
                break;
            case ColorModel.VIETNAMESE_CHARSET:
                encoding = CodePageProvider.d(1258);
                break;
            case ColorModel.HEBREW_CHARSET:
                encoding = CodePageProvider.d(1255);
                break;
            case ColorModel.ARABIC_CHARSET:
                encoding = CodePageProvider.d(1256);
                break;
            case ColorModel.BALTIC_CHARSET:
                encoding = CodePageProvider.d(1257);
                break;
            case ColorModel.RUSSIAN_CHARSET:
                encoding = CodePageProvider.d(1251);
                break;
            case ColorModel.THAI_CHARSET:
                encoding = CodePageProvider.d(874);
                break;
            case ColorModel.EASTEUROPE_CHARSET:
                encoding = CodePageProvider.d(1250);
                break;
            case ColorModel.OEM_CHARSET:
                encoding = CodePageProvider.d(437);
                break;
        }
        return encoding;
    }

    internal static float ComputeFitScale(DrawOptions options)
    {
        float pointScale = 1f;
        // The ratio applies only when mmk() is false and the selected font has a non-empty max();
        // otherwise the scale stays 1.
        if (!options.mmk() && options.mli() != null && !string.IsNullOrEmpty(options.mli().max()))
        {
            float bundleScale;
            if (!options.v().IsEmpty && !options.mlc().IsEmpty)
            {
                // Evaluated left to right: v() 100 by 50 and mlc() 200 by 200 give 50/200*200/100
                // = 0.5.
                bundleScale = (float)options.v().Height / (float)options.mlc().Height * options.mlc().Width / options.v().Width;
            }
            else
            {
                bundleScale = 1f;
            }
            pointScale = bundleScale;
        }
        // Values above 1 are capped at 1, so widths can only shrink; a zero mlc() height with a
        // non-empty rectangle gives infinity, which caps to 1.
        if (!(pointScale > 1f))
        {
            return pointScale;
        }
        return 1f;
    }
}
