/*
 * Text helpers for CAD rendering. They check whether text survives conversion to the default
 * encoding and derive an aspect ratio from font metrics. They also split text into runs by which
 * font has each glyph, measure those runs, thin dense point lists and load a font with
 * platform-dependent fallbacks. SplitRuns supplies the runs that MeasureRuns sums, and HasGlyph
 * decides which font each character goes to.
 */
using System.Collections.Generic;
using System.Text;

using ZenviNor;

internal abstract class TextLayoutHelper
{
    internal static bool IsEncodable(string val, CodePages cp)
    {
        byte[] defBytes = null;
        if (val == null)
        {
            return false;
        }

        // Text containing the marker resource string counts as true at once; otherwise only a
        // non-default code page can make the result true.
        bool result = val.Contains(ResourceStrings2.GetString(-923321475));
        if (!result)
        {
            if (cp != CodePages.Default)
            {
                Encoding encDef = Encoding.Default;
                // Encodes the text in the code page, converts the bytes to the system default
                // encoding and decodes them. The result is true when this round trip changes the
                // text. Encoding.GetEncoding throws if the code page is not available.
                Encoding encSrc = Encoding.GetEncoding(CodePagesConvertHelper.GetCode(cp));
                byte[] srcBytes = encSrc.GetBytes(val);
                defBytes = Encoding.Convert(encSrc, encDef, srcBytes);
                string defString = encDef.GetString(defBytes);
                result = !val.Equals(defString);
            }
        }

        return result;
    }

    internal static double GetAspectRatio(string fontName)
    {
        TextFont2 alphabet = FontRegistry2.GetInstance().CreateFont(fontName, 1.0f, FontStyle3.Regular);
        double scaleCoef = 0.2;

        // The value is descent divided by stride, so a descent of 200 and a stride of 1000 give
        // 0.2. A zero stride keeps the 0.2 default.
        if (alphabet.GetFont().GetStride() != 0)
        {
            scaleCoef = (double)alphabet.GetFont().GetDescent() / (double)alphabet.GetFont().GetStride();
        }

        return scaleCoef;
    }

    internal static float MeasureRuns(CadPageRenderer v, TextFont2 ins, TextFont2 txt, string s, float scale)
    {
        float length = 0;
        // Each run is measured at the given scale with ins's style but with the run's own font,
        // and the widths are summed.
        foreach (TextRun sg in SplitRuns(v, ins.GetFont(), s, txt.GetFont()))
        {
            TextFont2 st = new TextFont2(scale, ins.GetStyle(), sg.Font);
            length += st.MeasureWidth(sg.Text);
        }

        return length;
    }

    internal static TextRun[] SplitRuns(CadPageRenderer v, TextLayout5 defaultStyle, string text, TextLayout5 ovv)
    {
        List<TextRun> result = new List<TextRun>();
        TextLayout5 cs = null;
        TextLayout5 prev = null;
        TextLayout5 tmp = null;
        StringBuilder sb = new StringBuilder();
        foreach (char c in text)
        {
            // Spaces never change the font, so they join the current run, or the first run if they
            // lead the text.
            if (c == ' ')
            {
                sb.Append(c);
                continue;
            }

            bool symbolMode = false;

            // Font order: the default style, then the last fallback font (tmp), then the default
            // style for private-use characters, then ovv, then the renderer's shape, then the
            // registry's resolved font.
            if (HasGlyph(defaultStyle, c))
            {
                cs = defaultStyle;
            }
            else if (tmp != null && HasGlyph(tmp, c))
            {
                cs = tmp;
            }
            else
            {
                cs = null;

                if (c >= 0xE000 && c <= 0xF8FF)
                {
                    // A private-use character without a glyph in the default or cached font is
                    // emitted as '·' in the default style.
                    symbolMode = true;
                    cs = defaultStyle;
                }
                else
                {
                    if (ovv != null && HasGlyph(ovv, c))
                    {
                        cs = ovv;
                    }

                    if (cs == null && v != null)
                    {
                        cs = v.CreateCharacterShape(c, defaultStyle.GetOptions(), defaultStyle.GetPrimaryName());
                    }

                    if (cs == null)
                    {
                        cs = FontRegistry2.GetInstance().ResolveFontForChar(c, defaultStyle.GetOptions(), defaultStyle.GetPrimaryName());
                    }

                    // Caches the fallback so that later characters it covers skip the lookups.
                    tmp = cs;
                }
            }

            // A run ends when the chosen font object changes, compared by reference. For example,
            // "ab 中c", with 中 missing from the default style, gives "ab " (default), "中"
            // (fallback) and "c" (default).
            if ((object)cs != (object)prev && sb.Length > 0)
            {
                result.Add(new TextRun(sb.ToString(), (prev != null) ? prev : defaultStyle));
                sb = new StringBuilder();
            }

            if (!symbolMode)
            {
                sb.Append(c);
            }
            else
            {
                sb.Append('·');
            }

            prev = cs;
        }

        // Empty text gives an empty array, and all-space text gives one run in the default style.
        if (sb.Length > 0)
        {
            result.Add(new TextRun(sb.ToString(), (prev != null) ? prev : defaultStyle));
        }

        return result.ToArray();
    }

    private static bool HasGlyph(TextLayout5 cs, char c)
    {
        // A character counts as present when its width-map entry differs from the map's
        // default-character entry.
        return !cs.GetWidthMap().GetCharacter(c).Equals(cs.GetWidthMap().GetDefaultCharacter());
    }

    internal static List<Vector3D2> RemoveClosePoints(List<Vector3D2> resultBeziez, float tolerance)
    {
        List<Vector3D2> tmp = new List<Vector3D2>();
        // Needs at least one point, because an empty list throws here. The first point is always
        // kept.
        tmp.Add(resultBeziez[0]);
        for (int i = 1; i < resultBeziez.Count; i++)
        {
            Vector3D2 prev = tmp[tmp.Count - 1];
            Vector3D2 cur = resultBeziez[i];
            // Compares each point with the last kept point, not the previous input, using X and Y
            // only. For example, with a tolerance of 1 and x = 0, 0.6, 1.2, the point at 0.6 is
            // dropped and 1.2 is kept.
            if (!(System.Math.Abs(prev.GetX() - cur.GetX()) < tolerance
                  && System.Math.Abs(prev.GetY() - cur.GetY()) < tolerance))
            {
                tmp.Add(cur);
            }
        }

        return tmp;
    }

    internal static TextLayout5 LoadFont(string fontName, string mode, string text, bool bold, bool italic, bool underline)
    {
        char s;
        string font = ResourceStrings2.GetString(-923316577);
        bool is_dxf = false;

        // Font names containing any of the three marker strings select a different non-Windows
        // fallback.
        if (fontName != null && (fontName.Contains(ResourceStrings2.GetString(-923310864)) ||
                                 (fontName.Contains(ResourceStrings2.GetString(-923310910)) ||
                                  fontName.Contains(ResourceStrings2.GetString(-923310889)))))
        {
            is_dxf = true;
        }

        // A non-empty mode fixes the fallback font, and later platform defaults do not replace it.
        if (!string.IsNullOrEmpty(mode))
        {
            font = mode;
        }
        else if (RuntimeHelper.GetPlatform() != PlatformKind.Windows)
        {
            font = ResourceStrings2.GetString(-923310888);
            if (is_dxf)
            {
                font = ResourceStrings2.GetString(-923310933);
            }

            for (int i = 0; i < text.Length; i++)
            {
                s = text[i];
                // Covers the ranges from General Punctuation through CJK compatibility ideographs,
                // Hangul Jamo, Arabic presentation forms, Armenian, Georgian and Hebrew. Any such
                // character switches the fallback font.
                if ((s >= 0x2000 && s <= 0xFA2D)
                    || (s >= 0x1100 && s <= 0x11FF)
                    || (s >= 0xFB50 && s <= 0xFEFC)
                    || (s >= 0x0530 && s <= 0x058F)
                    || (s >= 0x10A0 && s <= 0x10FF)
                    || (s >= 0x0590 && s <= 0x05FF))
                {
                    font = ResourceStrings2.GetString(-923310916);
                    break;
                }
            }
        }

        // A missing font name takes the fallback chosen so far, before the Mac override below, so
        // on Mac the requested name and the final fallback can differ.
        if (fontName == null)
        {
            fontName = font;
        }

        if (RuntimeHelper.GetPlatform() == PlatformKind.Mac
            && string.IsNullOrEmpty(mode))
        {
            font = ResourceStrings2.GetString(-923310958);
            if (is_dxf)
            {
                font = ResourceStrings2.GetString(-923310933);
            }
        }

        FontStyle3 zr = FontStyle3.Regular;
        if (bold) zr |= FontStyle3.Bold;
        if (italic) zr |= FontStyle3.Italic;
        if (underline) zr |= FontStyle3.Underline;
        TextLayout5 cs = FontRegistry2.GetInstance().GetFont(fontName, zr, font);
        // A compact result is replaced by the fallback font in regular style, which drops the
        // bold, italic and underline flags.
        if (cs.GetIsCompact())
        {
            cs = FontRegistry2.GetInstance().GetFont(font, FontStyle3.Regular, font);
        }

        return cs;
    }

    #region Nested classes

    internal sealed class TextRun
    {
        /// <summary>
        /// The run's characters, with private-use characters already replaced by '·'.
        /// </summary>
        public string Text;
        public TextLayout5 Font;

        public TextRun(string s, TextLayout5 z)
        {
            Text = s;
            Font = z;
        }
    }

    #endregion Nested classes
}
