/*
 * Decides where a word at the end of a line may be hyphenated. Both static entry points first use
 * CanHyphenate to check the run, its container and the limit on consecutive hyphenated containers.
 * They then build a short-lived finder whose Hyphenate reads the word with ReadWord and
 * ReadHyphenatedText and asks the language's Hyphenator for per-character break flags.
 * CanFitWithHyphen moves the shared cursor back to the last flagged break that fits
 * availableWidth. FindHyphenation returns the range at the first flagged break from the word's
 * current position on.
 */
using ZenbeMex;

internal sealed class HyphenationFinder
{
    /// <summary>
    /// Returns false with the cursor unchanged when no break fits; on true the cursor is left at
    /// the chosen break.
    /// </summary>
    internal static bool CanFitWithHyphen(Container container, LayoutMeasurer measurer, int availableWidth, NodeCursor cursor, int usedWidth)
    {
        if (!CanHyphenate(cursor.dtrw())) return false;

        return new HyphenationFinder {
            cursor = cursor, 
            container = container, 
            measurer = measurer, 
            availableWidth = availableWidth
        }.TryBreakLine(usedWidth);
    }

    internal static WordRange FindHyphenation(Container container, WordRange range, LayoutMeasurer measurer)
    {
        if (!CanHyphenate(range.atex())) return null;

        return new HyphenationFinder {
            measurer = measurer, 
            container = container
        }.FindBreakCursor(range);
    }

    private static bool CanHyphenate(IRunCollection run)
    {
        if (run.fass()) return false;

        Container container = run.didd();
        // dldw() is the limit handed to ReachesConsecutiveHyphenLimit; a limit of 0 never blocks
        // hyphenation.
        return container.bdbl().dngv() && ans.adzi(run.fkvs) && !ReachesConsecutiveHyphenLimit(container, container.bjut().dldw());
    }

    /// <summary>
    /// Walks back through up to limit earlier containers via bdbo. It returns true only if each one
    /// has the same fill options and its last run's text ends with the given marker. Example: with
    /// limit 2 and two such containers in a row, the result is true and CanHyphenate refuses.
    /// </summary>
    private static bool ReachesConsecutiveHyphenLimit(Container container, int limit)
    {
        if (limit == 0) return false;

        FillOptions fill = container.aqhs();
        Container previous = container.bdbo();
        for (int i = 0; i < limit; i++)
        {
            if (previous == null || previous.aqhs() != fill) return false;

            IRunCollection lastRun = NodeCursor.dtrq(previous.bdbs());
            if (!TextUtilities.HasContent(lastRun.fkvu) || !lastRun.fkvu.EndsWith(StringTable.cgza(1247037317), System.StringComparison.Ordinal))
            {
                return false;
            }

            previous = previous.bdbo();
        }

        return true;
    }

    private WordRange FindBreakCursor(WordRange range)
    {
        HyphenationResult result = this.Hyphenate(range, out int firstLength, out int secondLength, out int wordLength);
        if (result == null) return null;
        
        NodeCursor breakCursor = new NodeCursor(range.atex(), null);
        breakCursor.dtrn(range);

        // Starts at the index of the last character ReadWord gathered and advances the cursor with
        // dtro in step with i until a flagged break is met; null if none is flagged.
        for (int i = firstLength + secondLength - 1; i < wordLength; i++)
        {
            if (MathUtil.adye(result.dgpf()[i]))
            {
                return breakCursor.dtry();
            }

            breakCursor.dtro();
        }

        return null;
    }

    private bool TryBreakLine(int width)
    {
        HyphenationResult result = this.Hyphenate(cursor.dtry(), out int firstLength, out int secondLength, out int wordLength);
        if (result == null) return false;

        IRunCollection startRun = cursor.dtrw();
        int startOffset = cursor.dtrx();
        bool found = false;
        // Moves the cursor back with dtrn in step with decreasing i, never below secondLength,
        // subtracting each element's dtse() from the used width. Example: firstLength 4 and
        // secondLength 0 try flags 3, 2, 1, 0.
        for (int i = firstLength + secondLength - 1; i >= secondLength; i--)
        {
            // A flagged break is taken only if the width plus caju's value for the run's format
            // stays strictly below availableWidth. Unless dleb() is set, the following element
            // must also fit.
            if (MathUtil.adye(result.dgpf()[i]) && availableWidth > width + ParagraphMarker.caju(container, cursor.dtrw().fasd()))
            {
                if (container.bjut().dleb() || availableWidth >= width + GetNextWidth(cursor))
                {
                    found = true;
                    break;
                }
            }

            width -= cursor.dtse();
            cursor.dtrn();
            if (cursor.dtsd()) break;
        }

        // Restores the starting run and offset so a failed search leaves the cursor where it was.
        if (!found) cursor.dtrn(startRun, startOffset);

        return found;
    }

    /// <summary>
    /// Returns null when no word is read or no hyphenator exists for its language. It also returns
    /// null when the whole word lies in one container (secondLength 0) and IsOutsideHyphenationZone
    /// holds for its run.
    /// </summary>
    private HyphenationResult Hyphenate(WordRange range, out int firstLength, out int secondLength, out int wordLength)
    {
        wordLength = 0;
        LanguageId3 language;
        IRunCollection wordRun;
        string word = HyphenationFinder.ReadWord(range, this.GetSettings().dleb(), out firstLength, out secondLength, out language, out wordRun);
        if (word == null) return null;

        Hyphenator hyphenator = ZenbeMex.Hyphenation.fgeg(language, this.container.acsi());
        if (hyphenator == null) return null;
        if (secondLength == 0 && this.IsOutsideHyphenationZone(wordRun)) return null;

        wordLength = (int) word.Length;
        return hyphenator.bwik(word, this.GetSettings().dleb(), this.GetSettings().dldu());
    }

    /// <summary>
    /// Copies the cursor so measuring the next element leaves the caller's cursor in place; returns
    /// 0 when there is no next element.
    /// </summary>
    private static int GetNextWidth(NodeCursor source)
    {
        NodeCursor next = new NodeCursor(source);
        return next.dtro() ? next.dtse() : 0;
    }

    /// <summary>
    /// Collects the word that ends at range.atey(), moving to the run NodeCursor.dtrq gives for
    /// fart() until a word boundary, a hyphen or a start inside a run is met. Returns null inside
    /// an IF field, on a run where fass() is true, or when a hyphen is met and allowHyphens is
    /// false.
    /// </summary>
    private static string ReadWord(WordRange range, bool allowHyphens, out int firstLength, out int secondLength, out LanguageId3 language, out IRunCollection wordRun)
    {
        wordRun = null;
        IRunCollection run = range.atex();
        language = LanguageId3.LanguageNotSet;
        firstLength = 0;
        secondLength = 0;
        FieldNode field = run.fath();
        if (field != null && !HyphenationFinder.IsNotIfField(field.GetFieldType()))
        {
            return null;
        }

        if (run.fass()) return null;

        if (HyphenationFinder.IsWordBoundary(run, field)) return null;

        int wordStart = 0;
        int end = range.atey();
        bool inNextContainer = false;
        Container currentContainer = run.didd();
        while (true)
        {
            if (!(run is ParagraphMarker))
            {
                // Runs whose fkvs is 11284 or 11285 act as if a hyphen stood at index 0: the
                // characters after it join the word and the walk stops here, or, when end is 0,
                // stops at once.
                int hyphenIndex = run.fkvs == 11284 || run.fkvs == 11285 ? 0 : run.fkvu.Substring(0, end + 1).LastIndexOf('-');
                if (hyphenIndex >= 0 && !allowHyphens) return null;

                // The character at end is itself a hyphen, so nothing from this run joins the
                // word.
                if (hyphenIndex == end) break;

                wordRun = run;
                // Example: end 6 with a hyphen at index 2 gives wordStart 3 and adds 4 characters
                // to the count.
                wordStart = hyphenIndex + 1;
                if (inNextContainer)
                {
                    secondLength = secondLength + (end - wordStart + 1);
                }
                else
                {
                    firstLength = firstLength + (end - wordStart + 1);
                }

                // A start found inside the run ends the walk; wordStart 0 lets the word continue
                // into the next run fetched.
                if (wordStart > 0) break;
            }

            run = NodeCursor.dtrq(run.fart());
            if (HyphenationFinder.IsWordBoundary(run, field)) break;

            if (run.fass()) return null;

            // Only the first container change is tested: entering a container where azwj() is true
            // switches counting to secondLength, otherwise that container just becomes current.
            if (!inNextContainer && currentContainer != run.didd())
            {
                if (run.didd().azwj())
                {
                    inNextContainer = true;
                }
                else
                {
                    currentContainer = run.didd();
                }
            }

            end = run.fkvu.Length - 1;
        }

        if (wordRun == null) return null;

        // With allowHyphens, a first run whose format has dsbb() rejects the word; without it, the
        // same test is made on the last run ReadHyphenatedText reports.
        if (wordRun.fasd().dsbb() && allowHyphens) return null;

        language = wordRun.faqn();
        string word = HyphenationFinder.ReadHyphenatedText(wordRun, wordStart, out IRunCollection lastRun);
        if (lastRun.fasd().dsbb() && !allowHyphens) return null;

        return word;
    }

    internal static string ReadHyphenatedText(IRunCollection run, int start)
    {
        return HyphenationFinder.ReadHyphenatedText(run, start, out IRunCollection lastRun);
    }

    /// <summary>
    /// Reads from start along farv, stopping at the first hyphen or a word boundary. When dldn() is
    /// set, it also stops where fasr() is true on the next run or differs from the previous one.
    /// </summary>
    private static string ReadHyphenatedText(IRunCollection run, int start, out IRunCollection lastRun)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        IRunCollection current = run;
        lastRun = run;
        int end = run.fkvu.Length - 1;
        FieldNode field = run.fath();
        bool stopAtRunChange = current.bjut().dldn();
        while (true)
        {
            if (!(current is ParagraphMarker))
            {
                int hyphenIndex = current.fkvu.Substring(start, end - start + 1).IndexOf('-');
                if (hyphenIndex >= 0)
                {
                    // A hyphen right at start leaves end = start - 1, so nothing is appended and
                    // the check below stops the loop.
                    end = start + hyphenIndex - 1;
                }

                builder.Append(current.fkvu, start, end - start + 1);
                // Stops when a hyphen cut the run short; a run read to its last character lets the
                // word continue.
                if (end < current.fkvu.Length - 1) break;
            }

            lastRun = current;
            current = NodeCursor.dtrp(current.farv());
            if (HyphenationFinder.IsWordBoundary(current, field) || stopAtRunChange && (current.fasr() || lastRun.fasr() != current.fasr())) break;

            start = 0;
            end = current.fkvu.Length - 1;
        }

        return builder.ToString();
    }

    /// <summary>
    /// A boundary is a missing run, a run whose fkvs fails ans.adzi, a run in a different field
    /// from the word's, or a run whose fkvs is 9244.
    /// </summary>
    private static bool IsWordBoundary(IRunCollection run, FieldNode field)
    {
        return run == null || !ans.adzi(run.fkvs) || run.fath() != field || run.fkvs == 9244;
    }

    internal static bool IsNotIfField(ZenbeMex.Fields.FieldType fieldType)
    {
        return fieldType != ZenbeMex.Fields.FieldType.FieldIf;
    }

    /// <summary>
    /// Always false when dleb() is set. Otherwise the usable width is aqhu() minus cell paddings
    /// for cells, minus bhyh(), and the zone starts dldv() before it. Example: width 1000 and dldv
    /// 200 give zoneStart 800; 850 used before the run gives true, nothing used gives false.
    /// </summary>
    private bool IsOutsideHyphenationZone(IRunCollection run)
    {
        if (this.GetSettings().dleb()) return false;

        int width = this.container.aqhs().aqhu();
        if (this.container.aqhs().aqhq() == uim.Cell)
        {
            euh cell = (euh) this.container.aqhs();
            width -= cell.fkab + cell.fkad;
        }

        width -= this.container.bdbl().dnge().bhyh();

        int usedWidth = this.GetWidthBefore(run);
        bool isEmpty = usedWidth <= 0;
        int zoneStart = width - this.GetSettings().dldv();
        return !isEmpty && usedWidth > zoneStart;
    }

    /// <summary>
    /// Sums widths from the container's bdbp() along farv up to, but not including, target,
    /// measuring shapes through the measurer; target must be reachable that way.
    /// </summary>
    private int GetWidthBefore(IRunCollection target)
    {
        int width = 0;
        for (IRunCollection run = this.container.bdbp(); run != target; run = run.farv())
        {
            fhs shape = run as fhs;
            width += shape == null ? run.aqhu() : this.measurer.awpg(shape);
        }

        return width;
    }

    private pqx GetSettings()
    {
        return this.container.bjut();
    }

    private NodeCursor cursor;
    private Container container;
    private LayoutMeasurer measurer;
    private int availableWidth;
}
