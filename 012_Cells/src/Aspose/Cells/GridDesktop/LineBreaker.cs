/*
 * Breaks a list of styled text runs into one line at a time. MeasureLine takes runs from the front
 * of the format's run list. When wrapping applies, it asks MeasureRun where the line must break,
 * then moves whole runs and the head of a split run into blsa through AppendRun, leaving the
 * remainder in the list. The line's width, height, spacing and line-break flag end up in inherited
 * fields. IsWideCharacter and IsBreakCharacter decide where a break may fall.
 */
namespace Aspose.Cells.GridDesktop
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    internal abstract class LineBreaker : FontMetricsBase
    {
        /// <summary>
        /// Builds one line from the front of the run list and removes the consumed runs, leaving
        /// the rest for later. When TextLayoutBase.RequiresJustification holds, MeasureRun finds
        /// the break, and only the runs and characters before it are appended; otherwise every run
        /// is appended unwrapped. Afterwards MaxWidth is the summed offset, Spacing comes from the
        /// tallest height, and Visible copies whether a line break was hit.
        /// </summary>
        [Toggle(true)]
        internal override void MeasureLine()
        {
            ArrayList list = this.Format.vdk();
            FontSpec defaultFont = this.Format.vcp().bmkp();
            int breakRun = -1;
            int breakIndex = -1;
            float measuredWidth = 0f;
            // A rotation value of 0xff marks stacked text: MeasureRun then breaks before every
            // character but the first and ignores space and hyphen break points.
            bool stacked = this.Format.vcp().bmkq() == 0xff;
            float offset = 0f;
            bool overflow = false;
            if (TextLayoutBase.RequiresJustification(this.Format.vcp()))
            {
                overflow = this.MeasureRun(defaultFont, this.Padding, list, this.Wrapped, this.blso, this.Margin, this.Format.vcp().bmkq(), stacked, out breakRun, out breakIndex, out this.Size, out measuredWidth);
                // Overflow with both indexes set means runs 0 to breakRun − 1 fit whole and run
                // breakRun is split at breakIndex. Each whole run is taken from the front, so
                // list[0] is always the next unconsumed run.
                if (overflow && (breakIndex >= 0) && (breakRun >= 0))
                {
                    for (int i = 0; i < breakRun; i++)
                    {
                        TextRun2 run = (TextRun2) list[0];
                        if ((run.bggv != null) && (run.bggv.Length > 0))
                        {
                            this.AppendRun(run, ref offset);
                        }
                        list.RemoveAt(0);
                    }
                    if (list.Count > 0)
                    {
                        TextRun2 first = (TextRun2) list[0];
                        if ((first.bggv != null) && (first.bggv.Length > 0))
                        {
                            TextRun2 head = new TextRun2();
                            // int.MaxValue is the value MeasureRun uses when this whole run fits
                            // and the break comes after it; only its trailing white space is
                            // trimmed.
                            if (breakIndex == 0x7fffffff)
                            {
                                // An empty char array makes TrimEnd and TrimStart remove white
                                // space.
                                first.bggv = first.bggv.TrimEnd(new char[0]);
                                this.AppendRun(first, ref offset);
                                list.RemoveAt(0);
                            }
                            else
                            {
                                // Example: text "hello world" with breakIndex 6 gives head "hello
                                // " trimmed to "hello", and remainder "world", which stays at
                                // list[0].
                                head.bggv = first.bggv.Substring(0, breakIndex);
                                first.bggv = first.bggv.Substring(breakIndex);
                                first.bggv = first.bggv.TrimStart(new char[0]);
                                head.bggw = first.bggw;
                                head.bggv = head.bggv.TrimEnd(new char[0]);
                                if (first.bggv.Length == 0)
                                {
                                    list.Remove(first);
                                }
                                if (head.bggv.Length != 0)
                                {
                                    this.AppendRun(head, ref offset);
                                }
                                else
                                {
                                    // When the split leaves nothing for this line, trailing
                                    // space-only pieces already in blsa are removed from the end
                                    // backwards, and each removed piece's buad is taken back off
                                    // offset.
                                    for (int j = this.blsa.Count - 1; j >= 0; j--)
                                    {
                                        RunPiece piece = (RunPiece) this.blsa[j];
                                        if ((piece.buaa.bggy != RunKind.Space) || (piece.buaa.bggv.TrimEnd(new char[0]).Length != 0))
                                        {
                                            break;
                                        }
                                        this.blsa.RemoveAt(j);
                                        offset -= piece.buad;
                                    }
                                }
                            }
                        }
                        else
                        {
                            list.RemoveAt(0);
                        }
                    }
                    // A LineBreak run left at the front is removed when blso[0] is false, so the
                    // next call does not begin with it.
                    if ((list.Count > 0) && !this.blso[0] && (((TextRun2) list[0]).bggy == RunKind.LineBreak))
                    {
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    // No overflow: every run with text, or every run when Format.vbi is set, is
                    // appended with the default font filled in, and the list is emptied.
                    for (int k = 0; k < list.Count; k++)
                    {
                        TextRun2 run = (TextRun2) list[k];
                        if (((run.bggv != null) && (run.bggv.Length > 0)) || this.Format.vbi)
                        {
                            if (run.bggw == null)
                            {
                                run.bggw = defaultFont;
                            }
                            this.AppendRun(run, ref offset);
                        }
                    }
                    list.RemoveRange(0, list.Count);
                }
            }
            else
            {
                // No wrapping on this path. The measurer and height are refreshed only when the
                // font object changes by reference, Size.Height keeps the tallest run, and all
                // runs are consumed.
                TextMeasurer4 measurer = null;
                FontSpec lastFont = null;
                for (int m = 0; m < list.Count; m++)
                {
                    TextRun2 run = (TextRun2) list[m];
                    if (run.bggw == null)
                    {
                        run.bggw = defaultFont;
                    }
                    if ((measurer == null) || (lastFont == null) || !object.ReferenceEquals(run.bggw, lastFont))
                    {
                        measurer = FontCatalog2.awxp().txb(run.bggw.tjc(), run.bggw.tjs(), false);
                        float height = this.MeasureLine(measurer, run);
                        if (this.Size.Height < height)
                        {
                            this.Size.Height = height;
                        }
                        lastFont = run.bggw;
                    }
                    if (!string.IsNullOrEmpty(run.bggv) || this.Format.vbi)
                    {
                        // The pooled string is stripped from the text before appending, as
                        // MeasureRun does before measuring.
                        run.bggv = (run.bggv == null) ? null : run.bggv.Replace(StringPool.Lookup(-187751097), string.Empty);
                        this.AppendRun(run, ref offset);
                    }
                }
                list.RemoveRange(0, list.Count);
            }
            // Height is converted by 72 / PixelScale and scaled by Weights[1]. For example, height
            // 20 with Weights[1] 1 would give 15 if PixelScale were 96.
            this.Spacing = ((this.Size.Height * 72f) / FontMetricsBase.PixelScale) * (float) this.Weights[1];
            this.MaxWidth = offset;
            // A wrap that placed no piece on a line not ended by a line break gets zero spacing,
            // unless the text is stacked.
            if ((this.blsa.Count == 0) && !this.blso[0] && overflow && !stacked)
            {
                this.Spacing = 0f;
            }
            this.Visible = this.blso[0];
        }

        /// <summary>
        /// Tolerance for MeasureRun's fit test; the default ignores width. Example: width 95 plus
        /// character 3 against limit 100 − textHeight 2 overshoots by 0, which is not above 0.0001,
        /// so the character still fits.
        /// </summary>
        protected virtual float GetMinimumWidth(float width)
        {
            return 0.0001f;
        }

        /// <summary>
        /// Walks the runs character by character, summing widths, until a character would pass the
        /// limit or a LineBreak run is reached. Returns false, with size holding the full width and
        /// tallest height, when everything fits. Returns true with runIndex as the run holding the
        /// break and breakIndex as the split position in that run's text, or int.MaxValue for the
        /// whole run. Runs without a font are given font, and texts may be trimmed or stripped in
        /// place.
        /// </summary>
        protected bool MeasureRun(FontSpec font, float availableWidth, ArrayList runs, bool wrapped, bool[] lineBreak, float availableHeight, int rotation, bool stacked, out int runIndex, out int breakIndex, out SizeF size, out float measuredWidth)
        {
            FontSpec lastFont = null;
            TextMeasurer4 measurer = null;
            float width = 0f;
            float height = 0f;
            int charIndex = -1;
            int breakEnd = -1;
            int breakRun = -1;
            int breakChar = -1;
            float breakWidth = 0f;
            breakIndex = -1;
            runIndex = -1;
            size = new SizeF();
            measuredWidth = 0f;
            float fontSize = 0f;
            float lineHeight = 0f;
            float textHeight = 2f;
            float limit = 0f;
            // The base height uses the format's font, falling back to the font argument when it
            // has none; textHeight is then held back from the limit in the fit test.
            FontSpec baseFont = this.Format.vcp().bmkp();
            if (baseFont == null)
            {
                baseFont = font;
            }
            fontSize = this.MeasureLine(baseFont.tjf(), this.blsi);
            textHeight = this.MeasureTextHeight(baseFont.tjc(), fontSize, baseFont.tjs());
            for (int i = 0; i < runs.Count; i++)
            {
                TextRun2 run = (TextRun2) runs[i];
                // Leading white space is trimmed only from the first run, and only when the line
                // is not wrapped, not stacked and not following a line break.
                if (!stacked && (i == 0) && !wrapped && !lineBreak[0])
                {
                    run.bggv = (run.bggv == null) ? null : run.bggv.TrimStart(new char[0]);
                }
                // lineBreak[0] is shared with the caller: it is cleared for each run and set only
                // when a LineBreak run ends the line.
                lineBreak[0] = false;
                runIndex++;
                if (run.bggw == null)
                {
                    run.bggw = font;
                }
                if ((measurer == null) || (lastFont == null) || !object.ReferenceEquals(run.bggw, lastFont))
                {
                    measurer = FontCatalog2.awxp().txb(run.bggw.tjc(), run.bggw.tjs(), false);
                    fontSize = this.MeasureLine(run.bggw.tjf(), this.blsi);
                    lineHeight = this.MeasureLine(measurer, run);
                    if (height < lineHeight)
                    {
                        height = lineHeight;
                    }
                    lastFont = run.bggw;
                }
                if (run.bggy == RunKind.LineBreak)
                {
                    lineBreak[0] = true;
                    // If the last break candidate was the character just before this LineBreak
                    // run, the line breaks at that candidate and the LineBreak run is removed from
                    // runs. Otherwise the line ends here with breakIndex 0 and a nominal width of
                    // 1.
                    if ((breakChar >= 0) && (breakChar == charIndex))
                    {
                        runIndex = breakRun;
                        breakIndex = breakEnd + 1;
                        size.Width = breakWidth;
                        size.Height = height;
                        runs.RemoveAt(i);
                    }
                    else
                    {
                        size.Width = 1f;
                        size.Height = height;
                        breakIndex = 0;
                    }
                    return true;
                }
                run.bggv = (run.bggv == null) ? null : run.bggv.Replace(StringPool.Lookup(-187751097), string.Empty);
                // Each IndexRange2 describes one character: Start is used as its code and End as
                // its position, so End + 1 splits just after it.
                IndexRange2[] textBreak = CharMapper.qsj().qsj(run.bggv);
                for (int index = 0; index < textBreak.Length; index++)
                {
                    charIndex++;
                    int code = textBreak[index].Start;
                    float charWidth = 0f;
                    if (run.bggy != RunKind.Empty)
                    {
                        charWidth = this.MeasureLine(measurer, code, fontSize);
                        if (run.bggw.tiy() || run.bggw.tiw())
                        {
                            charWidth = this.MeasureLine(measurer, code, fontSize * TextLayoutBase.bimt);
                        }
                    }
                    // Spaces and hyphens become break candidates before the fit test, so an
                    // overflowing space can still be the break point; the width before the
                    // character is kept as the line width for that break.
                    if (!stacked && IsBreakCharacter(code) && (breakChar < charIndex))
                    {
                        breakRun = runIndex;
                        breakEnd = textBreak[index].End;
                        breakWidth = width;
                        breakChar = charIndex;
                    }
                    // The limit depends on rotation: 0 and 0xff use the available width, ±90 the
                    // available height, and other angles |availableHeight / sin θ −
                    // height·Weights[1] / tan θ|. Example: 30°, availableHeight 100, height 10,
                    // Weights[1] 1 give 200 − 17.32 = 182.68.
                    if ((rotation == 0) || (rotation == 0xff))
                    {
                        limit = availableWidth;
                    }
                    else if ((rotation != 90) && (rotation != -90))
                    {
                        limit = (float) Math.Abs((double) ((availableHeight / Math.Sin(rotation / 180f * 3.1415926535897931)) - ((height * this.Weights[1]) / Math.Tan(rotation / 180f * 3.1415926535897931))));
                    }
                    else
                    {
                        limit = availableHeight;
                    }
                    // Overflow occurs when the width with this character passes limit − textHeight
                    // by more than GetMinimumWidth; stacked text overflows at every character
                    // after the first.
                    if (((width + charWidth) - (limit - textHeight) > this.GetMinimumWidth(charWidth)) || (stacked && (charIndex > 0)))
                    {
                        // When the overflowing character opens a run and is a wide character
                        // (unless Format.vdl()), a break character, or the line's first character,
                        // the break goes at the end of the previous run. Fonts with tiy() or tiw()
                        // step back one run further.
                        if ((index == 0) && ((!this.Format.vdl() && this.IsWideCharacter(code)) || IsBreakCharacter(code) || (charIndex < 1)))
                        {
                            runIndex--;
                            if (run.bggw.tiy() || run.bggw.tiw())
                            {
                                runIndex--;
                            }
                            // With no previous run, the first run is kept up to the next
                            // character's End, or its full length when this was its last
                            // character, so the overflowing character still lands on the line.
                            if (runIndex < 0)
                            {
                                runIndex = 0;
                                if (index + 1 >= textBreak.Length)
                                {
                                    breakIndex = ((TextRun2) runs[runIndex]).bggv.Length;
                                }
                                else
                                {
                                    breakIndex = textBreak[index + 1].End;
                                }
                                size.Width = width;
                                size.Height = height;
                                return true;
                            }
                            breakIndex = ((TextRun2) runs[runIndex]).bggv.Length;
                            size.Width = width;
                            size.Height = height;
                            return true;
                        }
                        // Otherwise the last recorded candidate is preferred; failing that, the
                        // break comes after the whole previous run (int.MaxValue); failing that,
                        // the first run is cut at the overflowing character, mid-word.
                        if (breakChar >= 0)
                        {
                            runIndex = breakRun;
                            breakIndex = breakEnd + 1;
                            size.Width = breakWidth;
                            size.Height = height;
                        }
                        else if (runIndex > 0)
                        {
                            runIndex--;
                            breakIndex = 0x7fffffff;
                            size.Width = width;
                            size.Height = height;
                        }
                        else
                        {
                            breakIndex = textBreak[index].End;
                            size.Width = width;
                            size.Height = height;
                        }
                        return true;
                    }
                    // Wide characters are recorded as candidates after the fit test, so a line can
                    // end after them even without spaces.
                    if (this.IsWideCharacter(code) && (breakChar < charIndex))
                    {
                        breakRun = runIndex;
                        breakEnd = textBreak[index].End;
                        breakWidth = width;
                        breakChar = charIndex;
                    }
                    width += charWidth;
                }
            }
            size.Width = width;
            size.Height = height;
            return false;
        }

        /// <summary>
        /// Measures the run with its own font, raises Shift to the tallest height seen, records a
        /// RunPiece at the current offset and advances offset by the run's width. Empty runs add a
        /// zero-width piece. Fonts with tiw() or tiy() are measured at the size scaled by
        /// TextLayoutBase.bimt, as in MeasureRun.
        /// </summary>
        protected void AppendRun(TextRun2 run, ref float offset)
        {
            float num = 0f;
            TextMeasurer4 measurer = FontCatalog2.awxp().txb(run.bggw.tjc(), run.bggw.tjs(), false);
            float size = this.MeasureLine(run.bggw.tjf(), this.blsi);
            float height = this.MeasureLine(measurer, size, run);
            if (this.Shift < height)
            {
                this.Shift = height;
            }
            if (run.bggy != RunKind.Empty)
            {
                if (run.bggw.tiw() || run.bggw.tiy())
                {
                    num = this.MeasureLine(measurer, run.bggv, size * TextLayoutBase.bimt);
                }
                else
                {
                    num = this.MeasureLine(measurer, run.bggv, size);
                }
            }
            this.blsa.Add(new RunPiece(run, offset, num));
            offset += num;
        }

        /// <summary>
        /// Decides which code points count as wide, by the Cache's bnfs() mode. With no Cache or
        /// Default mode: the CJK blocks 0x2E80–0x9FFF, compatibility ideographs 0xF900–0xFAFF and
        /// half- and full-width forms 0xFF00–0xFFEF. With Disabled: none. With NonAscii: every code
        /// above 0x7F. Any other mode yields false.
        /// </summary>
        private bool IsWideCharacter(int a)
        {
            if ((this.Cache == null) || (this.Cache.bnfs() == gvx.Default))
            {
                if ((a >= 0x2e80) && (a <= 0x9fff))
                {
                    return true;
                }
                if ((a >= 0xf900) && (a <= 0xfaff))
                {
                    return true;
                }
                return (a >= 0xff00) && (a <= 0xffef);
            }
            if (this.Cache.bnfs() == gvx.Disabled)
            {
                return false;
            }
            return (this.Cache.bnfs() == gvx.NonAscii) && (a > 0x7f);
        }

        /// <summary>
        /// Only space (0x20) and hyphen-minus (0x2D) are break characters.
        /// </summary>
        private static bool IsBreakCharacter(int a)
        {
            if ((a == 0x2d) || (a == 0x20))
            {
                return true;
            }
            return false;
        }
    }
}
