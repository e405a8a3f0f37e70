internal static partial class ScriptDirection
{
    /// <summary>
    /// Returns the direction of the first character that GetCharDirection classifies. It returns
    /// false when every character is unclassified or the list is empty.
    /// </summary>
    internal static bool DetectDirection(ItemList<char> chars)
    {
        ItemList<char> list = chars;
        for (int i = 0; i < list.bfbq(); i++)
        {
            bool? direction = GetCharDirection(list[i]);
            if (direction.HasValue)
            {
                return direction.Value;
            }
        }

        return false;
    }

    /// <summary>
    /// True only when both the first and the last strong character across the runs are
    /// right-to-left. Runs that open right-to-left but end left-to-right give false.
    /// </summary>
    internal static bool IsRightToLeftText(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs)
    {
        return FirstStrongIsRtl(runs) && LastStrongIsRtl(runs);
    }

    /// <summary>
    /// Scans only RunFormatting elements, using the string from GetFontName, and skips other
    /// elements. It returns false when no strong character is found.
    /// </summary>
    internal static bool FirstStrongIsRtl(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs)
    {
        for (int i = 0; i < runs.Count; i++)
        {
            RunFormatting run = runs[i] as RunFormatting;
            if (run != null)
            {
                string text = run.GetFontName();
                for (int j = 0; j < text.Length; j++)
                {
                    bool? direction = GetCharDirection(text[j]);
                    if (direction.HasValue)
                    {
                        return direction.Value;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors FirstStrongIsRtl, but walks runs and characters from the end, so it finds the last
    /// strong character.
    /// </summary>
    internal static bool LastStrongIsRtl(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs)
    {
        for (int i = runs.Count - 1; i >= 0; i--)
        {
            RunFormatting run = runs[i] as RunFormatting;
            if (run != null)
            {
                string text = run.GetFontName();
                for (int j = text.Length - 1; j >= 0; j--)
                {
                    bool? direction = GetCharDirection(text[j]);
                    if (direction.HasValue)
                    {
                        return direction.Value;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True as soon as any character in a RunFormatting string gets a direction from
    /// GetCharDirection.
    /// </summary>
    internal static bool HasStrongCharacter(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs)
    {
        for (int i = 0; i < runs.Count; i++)
        {
            RunFormatting run = runs[i] as RunFormatting;
            if (run != null)
            {
                string text = run.GetFontName();
                for (int j = 0; j < text.Length; j++)
                {
                    if (GetCharDirection(text[j]).HasValue)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// When ContainsRtlRuns is false, the same list instance is returned untouched. Otherwise runs
    /// may first be split, then their strings are resolved together by BidiResolver. Each resolved
    /// piece maps back to runs[dtus()], so those indices refer to the split list, not the caller's.
    /// </summary>
    internal static System.Collections.Generic.IReadOnlyList<LayoutElement2> ReorderRuns(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs, bool isRightToLeft, bool split)
    {
        if (!ContainsRtlRuns(runs))
        {
            return runs;
        }

        if (split)
        {
            runs = SplitRuns(runs, isRightToLeft);
        }

        RunFormatting run;
        var result =
            new System.Collections.Generic.List<LayoutElement2>(runs.Count);
        // The selector is created on first use, kept in DelegateCache.cachedSelector, and shared
        // by every later call.
        foreach (FieldRun2 resolved in BidiResolver.Resolve(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(runs, DelegateCache.cachedSelector ?? (DelegateCache.cachedSelector = DelegateCache.Instance.aogg))), isRightToLeft))
        {
            LayoutElement2 element;

            element = runs[resolved.dtus()];
            // The direction is set on the original element even when a new run replaces it below.
            element.IsRightToLeft(resolved.dtuq());
            run = element as RunFormatting;
            if (run != null)
            {
                // A piece with unchanged text reuses the run. Otherwise a DrawnLine takes the
                // piece's text and direction plus the run's position, font, colours, spacing,
                // style, bounds, underline, strike-out, level and hidden state. A new
                // RunFormatting then wraps it with the same colour index.
                if (string.Equals(run.GetFontName(), resolved.dtup(), System.StringComparison.Ordinal))
                {
                    result.Add(run);
                }
                else
                {
                    DrawnLine line;
                    var newLine =
                        new DrawnLine(resolved.dtup(), run.Position(), run.GetFontInfo(), run.GetTextColor(), run.GetSpacing(), run.GetStyleId(),
                            1f);

                    newLine.cnlc(run.Bounds());
                    newLine.cnld(run.GetHighlightColor());
                    newLine.cnle(resolved.dtuq());
                    newLine.cnlc(run.IsUnderlined());
                    newLine.cnld(run.IsStruckOut());
                    newLine.cnld(run.ContentBounds());
                    newLine.cnlc(run.Level());
                    newLine.cnlf(run.IsHidden());

                    line = newLine;
                    System.Collections.Generic.List<LayoutElement2> target = result;
                    RunFormatting reordered = new RunFormatting(line);

                    reordered.SetColorIndex(run.GetColorIndex());
                    target.Add(reordered);
                }
            }
            else
            {
                result.Add(element);
            }
        }

        return result;
    }

    /// <summary>
    /// True when DetectDirection, applied to bizn of a run's string, finds that its first strong
    /// character is right-to-left. The check stops at the first such run.
    /// </summary>
    private static bool ContainsRtlRuns(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs)
    {
        for (int i = 0; i < runs.Count; i++)
        {
            RunFormatting run = runs[i] as RunFormatting;
            if (run != null && DetectDirection(FontResolver.bizn(run.GetFontName())))
            {
                return true;
            }
        }

        return false;
    }

    private static System.Collections.Generic.IReadOnlyList<LayoutElement2> SplitRuns(System.Collections.Generic.IReadOnlyList<LayoutElement2> runs, bool isRightToLeft)
    {
        RunFormatting run;
        var result =
            new System.Collections.Generic.List<LayoutElement2>(runs.Count);
        foreach (LayoutElement2 element in runs)
        {
            run = element as RunFormatting;
            if (run != null)
            {
                // Each token sets the run's direction in turn, so after the loop the run carries
                // the direction of its last token.
                foreach (FieldRun2 part in Tokenizer.eddc(new vex[] { new vex(run.GetFontName()) }, isRightToLeft, true, true))
                {
                    run.IsRightToLeft(part.dtuq());
                    if (string.Equals(run.GetFontName(), part.dtup(), System.StringComparison.Ordinal))
                    {
                        result.Add(run);
                    }
                    else
                    {
                        DrawnLine line;
                        var newLine =
                            new DrawnLine(part.dtup(), run.Position(), run.GetFontInfo(), run.GetTextColor(), run.GetSpacing(), run.GetStyleId(),
                                1f);

                        newLine.cnlc(run.Bounds());
                        newLine.cnld(run.GetHighlightColor());
                        newLine.cnle(part.dtuq());
                        newLine.cnlc(run.IsUnderlined());
                        newLine.cnld(run.IsStruckOut());
                        newLine.cnld(run.ContentBounds());
                        newLine.cnlc(run.Level());
                        newLine.cnlf(run.IsHidden());

                        line = newLine;
                        System.Collections.Generic.List<LayoutElement2> target = result;
                        RunFormatting piece =
                            new RunFormatting(line);
                        piece.SetColorIndex(run.GetColorIndex());
                        target.Add(piece);
                    }
                }
            }
            else
            {
                result.Add(element);
            }
        }

        return result;
    }

    /// <summary>
    /// Gives one of three results: true for characters that IsHebrewOrDigit accepts, false when
    /// chas returns 0, and null otherwise, which callers skip over.
    /// </summary>
    private static bool? GetCharDirection(char c)
    {
        if (CharClassifier.IsHebrewOrDigit(c))
        {
            return true;
        }

        if (BidiClassifier.chas(c) == 0)
        {
            return false;
        }

        return default(bool?);
    }

    [System.Serializable]
    private sealed partial class DelegateCache
    {
        public static System.Func<LayoutElement2, string> cachedSelector;
        public static readonly DelegateCache Instance = new DelegateCache();
    }
}
