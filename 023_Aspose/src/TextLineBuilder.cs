/*
 * Lays out text as lines within a bounding box using font metrics taken from the source and format
 * flags. LayoutLines splits the text into lines with rUj in the chosen direction, fits each into
 * the current clip box with iUj, and moves the clip's cod down by one metrics.c() per fitted
 * piece. With no wrapping, iUj produces one piece per line; otherwise it returns wrapped pieces.
 * LayoutItems flattens the pieces of all lines, and a vertical direction flag yields an empty
 * result.
 */
using System;
using System.Collections.Generic;

internal sealed class TextLineBuilder
{
    private readonly dUz source;

    private readonly WUB metrics;

    private readonly bool firstOption;

    private readonly bool secondOption;

    private readonly bool thirdOption;

    private readonly OUj formatFlags;

    private readonly wUj lineMode;

    private readonly float? tabWidth;

    public TextLineBuilder(dUz source, bool firstOption, bool secondOption, bool thirdOption, OUj formatFlags, wUj lineMode, float? tabWidth)
    {
        this.source = source;
        // The metrics are read once here, so later changes in the source do not affect this
        // builder.
        this.metrics = source.d();
        this.firstOption = firstOption;
        this.secondOption = secondOption;
        this.thirdOption = thirdOption;
        this.formatFlags = formatFlags;
        this.lineMode = lineMode;
        this.tabWidth = tabWidth;
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<jUj> LayoutLines(string text, BoundingBox bounds)
    {
        BoundingBox clip;


        List<jUj> lines = new List<jUj>();
        bool isHorizontal = (formatFlags & OUj.DirectionVertical) != OUj.DirectionVertical;
        // Vertical text is not laid out; an empty list is returned.
        if (!isHorizontal)
        {
            return lines.AsReadOnly();
        }

        TUj direction = (formatFlags & OUj.DirectionRightToLeft) == OUj.DirectionRightToLeft ? TUj.RightToLeft : TUj.LeftToRight;
        bool noWrap = (formatFlags & OUj.NoWrap) == OUj.NoWrap;
        bool lineLimit = (formatFlags & OUj.LineLimit) == OUj.LineLimit;
        bool measureTrailingSpaces = (formatFlags & OUj.MeasureTrailingSpaces) == OUj.MeasureTrailingSpaces;
        clip = new BoundingBox(bounds.coc, bounds.cod, bounds.coe, bounds.n);
        if (isHorizontal)
        {
            // When clip.c() is zero or negative, coe and n are set to a large value, wrapping is
            // turned off and the line limit is dropped.
            if (clip.c() <= 0.0f)
            {
                clip.coe = 2.14748365E+09f;
                clip.n = 2.14748365E+09f;
                noWrap = true;
                lineLimit = false;
            }
            else
            {
                if (clip.t() <= 0.0f)
                {
                    clip.n = 2.14748365E+09f;
                    lineLimit = false;
                }
            }

            // Snaps n to whole lines and rounds up when the leftover exceeds a quarter line: with
            // c() = 10 and t() = 33 the leftover is 3 > 2.5, so n = cod + 40; with t() = 32 the
            // leftover is 2, so n = cod + 30.
            if (lineMode != 0 && clip.n < 2.14748365E+09f)
            {
                float line = clip.t() / metrics.c();
                int lineInt = (int)line;
                if ((line - lineInt) * metrics.c() > 0.25 * metrics.c())
                {
                    clip.n = clip.cod + (lineInt + 1) * metrics.c();
                }
                else
                {
                    clip.n = clip.cod + lineInt * metrics.c();
                }
            }
        }

        fUj settings = new fUj();
        settings.d(metrics);
        settings.d(source);
        settings.d(secondOption);
        settings.v(firstOption);
        settings.c(measureTrailingSpaces);
        settings.t(thirdOption);
        // With no tab width given, it defaults to four times metrics.m().
        float effectiveTabWidth = (tabWidth.HasValue ? tabWidth.Value : metrics.m() * 4.0f);
        foreach (jUj textLine in new rUj(new StringSegment(text), direction))
        {
            int visibleLines;
            // The line limit trims n to a whole number of lines, at least one: t() = 25 and c() =
            // 10 give 2 lines, so n = cod + 20.
            if (lineLimit && clip.t() > 0.0f)
            {
                visibleLines = Math.Max((int)(clip.t() / metrics.c()), 1);
                clip.n = clip.cod + metrics.c() * visibleLines;
            }

            // Layout stops once no room remains in the clip.
            if (clip.t() <= 0.0f)
            {
                break;
            }

            if (noWrap)
            {
                FUj piece;
                // A line is kept only when iUj returns a piece; a dropped line does not advance
                // the clip.
                if ((piece = iUj.d(textLine, clip, settings, effectiveTabWidth)) != null)
                {
                    textLine.mam().Add(piece);
                    lines.Add(textLine);
                }
            }
            else
            {
                List<FUj> pieces = iUj.lvn(textLine, clip, settings, effectiveTabWidth);
                if (pieces != null && pieces.Count > 0)
                {
                    textLine.mam().AddRange(pieces);
                    lines.Add(textLine);
                }
            }

            if (!isHorizontal || textLine.mam().Count <= 0)
            {
                continue;
            }

            // Moves cod down by one line height per piece while keeping n fixed.
            clip = new BoundingBox(clip.coc, clip.cod + textLine.mam().Count * metrics.c(), clip.coe, clip.n);
        }

        return lines.AsReadOnly();
    }

    /// <summary>
    /// Runs LayoutLines and concatenates every line's pieces in order.
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<FUj> LayoutItems(string text, BoundingBox bounds)
    {
        List<FUj> items = new();
        foreach (jUj line in LayoutLines(text, bounds))
        {
            items.AddRange(line.mam());
        }
        return items.AsReadOnly();
    }
}
