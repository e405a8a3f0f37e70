/*
 * Splits text into runs that carry page settings and layout, and measures run arrays back into
 * (setting, character count) groups. Runs come either from separator-split text, each piece ending
 * in a terminator string that GroupByLineBreak later treats as a break, or from cutting text
 * wherever either of two run-length lists ends. Text cut that way takes the options of its glyph
 * run and the layout of its text run. The grouping methods add up title lengths and close a group
 * when settings change or a terminator appears.
 */
using System.Collections.Generic;
using System.Text;

[LabelAttribute]
internal sealed class TextRunFactory
{
    public TextRunFactory()
    {
    }

    public static List<IDocumentMetadata> ParseTextRuns(string a)
    {
        // Consecutive separators and separators at either end give empty pieces, which produce no
        // run.
        string[] array = a.Split(TextLayoutHelper.GetTrimChars());
        List<IDocumentMetadata> list = new List<IDocumentMetadata>();
        int num = array.Length;
        for (int i = 0; i < num; i++)
        {
            if (!string.IsNullOrEmpty(array[i]))
            {
                DocumentTextBlock textBlock = new DocumentTextBlock();
                // Every run gets the same terminator appended; GroupByLineBreak searches for that
                // string.
                textBlock.SetTitle(array[i] + StringTable.GetString(1522931345));
                list.Add(textBlock);
            }
        }
        return list;
    }

    /// <summary>
    /// Concatenates titles in array order, so runs from ParseTextRuns keep their terminators in the
    /// result.
    /// </summary>
    internal static string JoinRunText(IDocumentMetadata[] partialSyntheticRuns)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (IDocumentMetadata current in partialSyntheticRuns)
        {
            stringBuilder.Append(current.GetTitle());
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Neighbouring runs whose page settings IsRegistered with the next run's are merged, and a
    /// change closes the group with the summed title lengths. For example, lengths 3, 4, 2 with
    /// settings A, A, B give (A, 7) and then (B, 2).
    /// </summary>
    internal static Pair2<EntryFormatter, int>[] GroupByFontKey(IDocumentMetadata[] partialSyntheticRuns)
    {
        List<Pair2<EntryFormatter, int>> list = new List<Pair2<EntryFormatter, int>>();
        if (partialSyntheticRuns.Length == 0)
        {
            return list.ToArray();
        }
        if (partialSyntheticRuns.Length == 1)
        {
            Pair2<EntryFormatter, int> item = new Pair2<EntryFormatter, int>(partialSyntheticRuns[0].GetPageSettings(), partialSyntheticRuns[0].GetTitle().Length);
            list.Add(item);
        }
        else
        {
            int num = partialSyntheticRuns.Length;
            int num2 = 0;
            for (int i = 0; i < num - 1; i++)
            {
                num2 += partialSyntheticRuns[i].GetTitle().Length;
                if (!partialSyntheticRuns[i].GetPageSettings().IsRegistered(partialSyntheticRuns[i + 1].GetPageSettings()))
                {
                    Pair2<EntryFormatter, int> item2 = new Pair2<EntryFormatter, int>(partialSyntheticRuns[i].GetPageSettings(), num2);
                    list.Add(item2);
                    num2 = 0;
                }
            }
            // The last run forms a pair from its own title length, which is added unless the
            // latest pair's setting IsRegistered with it.
            IDocumentMetadata lastRun = partialSyntheticRuns[num - 1];
            Pair2<EntryFormatter, int> item3 = new Pair2<EntryFormatter, int>(lastRun.GetPageSettings(), lastRun.GetTitle().Length);
            if (list.Count == 0 || !list[list.Count - 1].GetFirst().IsRegistered(item3.GetFirst()))
            {
                list.Add(item3);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// A run whose title contains the terminator closes a group with the lengths summed since the
    /// previous close. For example, lengths 3, 1, 3, where the first and third contain it, give
    /// (layout of run 0, 3) and (layout of run 2, 4).
    /// </summary>
    internal static Pair2<IRenderSettings2, int>[] GroupByLineBreak(IDocumentMetadata[] partialSyntheticRuns)
    {
        List<Pair2<IRenderSettings2, int>> list = new List<Pair2<IRenderSettings2, int>>();
        if (partialSyntheticRuns.Length == 0)
        {
            return list.ToArray();
        }
        int num = partialSyntheticRuns.Length;
        // Cleared only when the last run itself closed a group, so no trailing pair is added;
        // otherwise the leftover sum goes out with the last run's layout.
        bool flag = true;
        int num2 = 0;
        for (int i = 0; i < num; i++)
        {
            num2 += partialSyntheticRuns[i].GetTitle().Length;
            if (partialSyntheticRuns[i].GetTitle().Contains(StringTable.GetString(1522931345)))
            {
                Pair2<IRenderSettings2, int> item = new Pair2<IRenderSettings2, int>(partialSyntheticRuns[i].GetLayout(), num2);
                list.Add(item);
                if (i == num - 1)
                {
                    flag = false;
                }
                num2 = 0;
            }
        }
        if (flag)
        {
            IDocumentMetadata lastRun = partialSyntheticRuns[num - 1];
            Pair2<IRenderSettings2, int> item2 = new Pair2<IRenderSettings2, int>(lastRun.GetLayout(), num2);
            list.Add(item2);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Visits every index up to and including text.Length. num2/num3 track the current text run and
    /// its start, and num/num4 do the same for the glyph run. A piece is cut when either run
    /// reaches its length or the end is reached, so each piece sits inside one text run and one
    /// glyph run.
    /// </summary>
    private static IDocumentMetadata[] BuildRuns(string text, List<int> textRunLengths, SerializableList<cha> run, List<int> glyphRunLengths, SerializableList<ImageSettingsContainer> glyphs, List<DocumentOptions> uniqueGlyphIDs)
    {
        string text2 = text;
        List<IDocumentMetadata> list = new List<IDocumentMetadata>();
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        int num5 = 0;
        int length = text.Length;
        // For example, with text length 5, text runs [3, 2] and glyph runs [2, 3], cuts fall at 2,
        // 3 and 5, giving pieces of length 2, 1 and 2. Each list's lengths must cover the text, or
        // indexing past its end throws ArgumentOutOfRangeException.
        for (int i = 0; i <= length; i++)
        {
            int num6 = i - num3;
            int num7 = i - num4;
            bool flag = num6 >= textRunLengths[num2];
            bool flag2 = num7 >= glyphRunLengths[num];
            if (flag2 || flag || i == length)
            {
                DocumentTextBlock textBlock = new DocumentTextBlock();
                string text3 = text2.Substring(num5, i - num5);
                // An empty piece leaves num5 where it is, so no characters are lost.
                if (!string.IsNullOrEmpty(text3))
                {
                    textBlock.SetTitle(text3);
                    GraphicsOptions graphicsOptions = glyphs.GetItem(num).GetSettings().clnx();
                    // The glyph options carry an index into uniqueGlyphIDs. The label found there,
                    // with byte-order-mark characters trimmed, becomes the options' label.
                    graphicsOptions.SetLabel(uniqueGlyphIDs[graphicsOptions.aytn()].GetLabel().Trim(ZeroWidthText.ByteOrderMark.ToCharArray()));
                    textBlock.GetPageSettings().Attach(graphicsOptions);
                    SerializerSettings serializerSettings = run.GetItem(num2).akhx().boxe();
                    textBlock.GetLayout().CopyFrom(serializerSettings);
                    list.Add(textBlock);
                    num5 = i;
                }
            }
            // Counters advance after the piece is built, so a piece cut at a boundary still uses
            // the run that just ended.
            if (flag)
            {
                num2++;
                num3 = i;
            }
            if (flag2)
            {
                num++;
                num4 = i;
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Compares a with each label after trimming byte-order-mark characters and returns the first
    /// match's index. Otherwise it appends an entry with label a, offset 1, count and limit 0 and
    /// the first entry's code, and returns the new last index. When nothing matches, b must be
    /// non-empty because b[0] is read.
    /// </summary>
    private static int FindOrAddLabel(string a, List<DocumentOptions> b)
    {
        for (int i = 0; i < b.Count; i++)
        {
            DocumentOptions options = b[i];
            if (a == options.GetLabel().Trim(ZeroWidthText.ByteOrderMark.ToCharArray()))
            {
                return i;
            }
        }
        List<DocumentOptions> list = b;
        DocumentOptions newOptions = new DocumentOptions();
        newOptions.SetLabel(a);
        newOptions.SetOffset(1);
        newOptions.SetCount(0);
        newOptions.SetLimit(0);
        newOptions.SetCode(b[0].GetCode());
        list.Add(newOptions);
        return b.Count - 1;
    }
}
