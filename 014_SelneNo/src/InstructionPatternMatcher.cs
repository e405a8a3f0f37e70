/// <summary>
/// Base for matchers over a GlyphRun2; subclasses implement TryMatch and share the build context,
/// glyph source and parse handle. MatchWithSkips moves index past glyphs that ValueHelpers.IsMatch
/// accepts and counts other glyphs as mismatches, up to maxMismatches. When the count equals the
/// next CodeRange start, an object from the glyph source may advance index, and those glyphs are
/// added to the count. The static Matches overloads test glyphs from pointIndex forward, or
/// backward as pointIndex - i, after HasEnoughItems checks bounds. For example, with 5 glyphs,
/// pointIndex 3 and three values forward need index 5, so the check fails.
/// </summary>
internal abstract class InstructionPatternMatcher : Binding
{
    protected BuildContext buildContext;
    internal IGlyphSource glyphSource;
    protected IParseHandle parseHandle;

    public abstract bool TryMatch(GlyphRun2 run, ref int index);

    internal InstructionPatternMatcher(BuildContext context, IParseHandle handle, IGlyphSource source)
    {
        buildContext = context;
        glyphSource = source;
        parseHandle = handle;
    }

    protected bool MatchWithSkips(GlyphRun2 run, ref int index, int maxMismatches, CodeRange[] ranges)
    {
        int mismatchCount = 0;
        int k = ranges.Length == 0 ? ranges.Length : 0;
        while (mismatchCount < maxMismatches && index < run.GetCount())
        {
            if (ValueHelpers.IsMatch(run.GetGlyph(index).aocb(), run.GetFont().__nbbeb583b77494f4af8a3e378().bpbc(), buildContext, buildContext.bffm()))
            {
                index++;
                if (index == run.GetCount())
                {
                    return true;
                }

                continue;
            }

            int blockTextBegining = index;
            var flag = false;

            if (k < ranges.Length)
            {
                if (mismatchCount == ranges[k].GetRangeStart())
                {
                    flag = glyphSource.__n2e54413fcaac66de6108c4d9(parseHandle, ranges[k].GetRangeEnd()).__n2d5483f1c28249258d250500(run, ref index, index + maxMismatches);
                    k++;
                }
            }

            if (flag == false)
            {
                index++;
                mismatchCount++;
            }
            else
            {
                mismatchCount += index - blockTextBegining;
            }
        }

        return true;
    }

    internal static bool Matches(GlyphRun2 paragraph, int pointIndex, ushort[] expectedValues, LookupTable3 stylesMap, bool forvard)
    {
        if (!HasEnoughItems(paragraph, pointIndex, expectedValues.Length, forvard))
        {
            return false;
        }

        for (int i = 0; i < expectedValues.Length; i++)
        {
            GlyphBase p = forvard ? paragraph.GetGlyphs()[pointIndex + i].aocb() : paragraph.GetGlyphs()[pointIndex - i].aocb();
            int v = stylesMap.GetValue(p);
            if (expectedValues[i] != v)
            {
                return false;
            }
        }

        return true;
    }

    internal static bool Matches(GlyphRun2 paragraph, int pointIndex, ushort[] expectedValues, bool forvard)
    {
        if (!HasEnoughItems(paragraph, pointIndex, expectedValues.Length, forvard))
        {
            return false;
        }

        for (int i = 0; i < expectedValues.Length; i++)
        {
            GlyphBase p = forvard ? paragraph.GetGlyphs()[pointIndex + i].aocb() : paragraph.GetGlyphs()[pointIndex - i].aocb();
            GlyphBase e = new PackedColor(expectedValues[i]);
            if ((object)p != e)
            {
                return false;
            }
        }

        return true;
    }

    internal static bool Matches(GlyphRun2 paragraph, int pointIndex, ushort[] expectedValues, bool forvard, bool skipNoises, BuildContext stylesMap, PackedFlags compareStyles, out bool wasNoises)
    {
        wasNoises = false;
        if (!skipNoises)
        {
            return Matches(paragraph, pointIndex, expectedValues, forvard);
        }

        int index = pointIndex;
        if (IsPastEnd(paragraph, index, forvard))
        {
            return false;
        }

        for (int i = 0; i < expectedValues.Length; i++)
        {
            while (ValueHelpers.IsMatch(paragraph.GetGlyph(index).aocb(), paragraph.GetFont().__nbbeb583b77494f4af8a3e378().bpbc(), stylesMap, compareStyles))
            {
                if (!wasNoises)
                {
                    wasNoises = true;
                }

                if (forvard)
                {
                    index++;
                }
                else
                {
                    index--;
                }

                if (IsPastEnd(paragraph, index, forvard))
                {
                    return false;
                }
            }

            GlyphBase p = paragraph.GetGlyph(index).aocb();
            GlyphBase e = new PackedColor(expectedValues[i]);
            if ((object)p != e)
            {
                return false;
            }

            if (forvard)
            {
                index++;
            }
            else
            {
                index--;
            }

            if (IsPastEnd(paragraph, index, forvard))
            {
                return i == expectedValues.Length - 1;
            }
        }

        return true;
    }

    private static bool HasEnoughItems(GlyphRun2 paragraph, int pointIndex, int expectedValuesLength, bool forward)
    {
        int checkIndex = 0;
        if (forward)
        {
            checkIndex = pointIndex + expectedValuesLength - 1;
            if (checkIndex > paragraph.GetCount() - 1)
            {
                return false;
            }
        }
        else
        {
            checkIndex = pointIndex - expectedValuesLength + 1;
            if (checkIndex < 0)
            {
                return false;
            }
        }

        return true;
    }

    internal static bool Matches(GlyphRun2 paragraph, int pointIndex, IMatchCondition validator, bool forward)
    {
        if (!HasEnoughItems(paragraph, pointIndex, validator.GetLength(), forward))
        {
            return false;
        }

        for (var i = 0; i < validator.GetLength(); i++)
        {
            var p = forward ? paragraph.GetGlyphs()[pointIndex + i].aocb() : paragraph.GetGlyphs()[pointIndex - i].aocb();
            if (!validator.Matches(i, p))
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsPastEnd(GlyphRun2 run, int index, bool forward)
    {
        if (forward)
        {
            return (index == run.GetCount());
        }

        return (index == -1);
    }

    internal interface IMatchCondition
    {
        int GetLength();

        bool Matches(int index, GlyphBase glyph);
    }
}
