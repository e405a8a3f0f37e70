/*
 * Converts between plain text and styled text runs. SplitIntoSegments cuts text into segments that
 * each end with the marker string BuildParagraphRuns uses to close a paragraph. BuildTextRuns cuts
 * text wherever a style run or paragraph run ends and copies the matching settings onto each
 * piece. BuildCharacterRuns and BuildParagraphRuns turn runs back into format and length pairs,
 * and FindOrAddFont maps a font name to its index in the font list.
 */
using System.Collections.Generic;
using System.Text;

[Tag]
internal sealed class TextRunBuilder
{
    public static List<ITextRun> SplitIntoSegments(string text)
    {
        int index;
        // Consecutive separators, or a separator at either end, produce empty parts that are
        // dropped; three parts with an empty middle yield two segments.
        string[] parts = text.Split(TextLayoutHelper2.GetTrimChars());
        List<ITextRun> segments;
        PlainTextSegment segment;
        int count = parts.Length;
        segments = new List<ITextRun>();
        for (index = 0; index < count; index++)
        {
            if (!string.IsNullOrEmpty(parts[index]))
            {
                segment = new PlainTextSegment();
                // The appended marker is the same decoded string BuildParagraphRuns tests, so
                // every segment made here closes a paragraph there.
                segment.Text = parts[index] + StringDecoder.DecodeString(312691213);
                segments.Add(segment);
            }
        }

        return segments;
    }

    internal static string JoinSegmentText(ITextRun[] runs)
    {
        StringBuilder builder = new StringBuilder();
        foreach (ITextRun run in runs)
        {
            builder.Append(run.Text);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Merges neighbouring runs into one style and length pair while __n88284b1a1d7e5230e8bcce41
    /// returns true for a run's style against the next run's. For example, lengths 2, 3 and 4 where
    /// only the first two compare true give (second style, 5) and (third style, 4).
    /// </summary>
    internal static Pair<ITextStyle, int>[] BuildCharacterRuns(ITextRun[] runs)
    {
        List<Pair<ITextStyle, int>> result = new List<Pair<ITextStyle, int>>();
        if (runs.Length == 0)
        {
            return result.ToArray();
        }

        int index, length, count;
        ITextRun last;
        Pair<ITextStyle, int> lastRun;
        if (runs.Length == 1)
        {
            Pair<ITextStyle, int> single = new Pair<ITextStyle, int>(runs[0].Style, runs[0].Text.Length);
            result.Add(single);
        }
        else
        {
            count = runs.Length;
            length = 0;
            for (index = 0; index < count - 1; index++)
            {
                length += runs[index].Text.Length;
                if (!runs[index].Style.__n88284b1a1d7e5230e8bcce41(runs[index + 1].Style))
                {
                    Pair<ITextStyle, int> run = new Pair<ITextStyle, int>(runs[index].Style, length);
                    result.Add(run);
                    length = 0;
                }
            }

            // The tail pair carries the final run's length plus that of any earlier runs still
            // being merged into it.
            last = runs[count - 1];
            lastRun = new Pair<ITextStyle, int>(last.Style, length + last.Text.Length);
            if (result.Count == 0 || !result[result.Count - 1].First().__n88284b1a1d7e5230e8bcce41(lastRun.First()))
            {
                result.Add(lastRun);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Closes a paragraph after each run whose text contains the marker. Run lengths 4, 2 and 3
    /// with the marker in the first and third give (paragraph of run 0, 4) and (paragraph of run 2,
    /// 5). A trailing pair with the leftover length and the last run's paragraph is added only when
    /// the last run did not close one.
    /// </summary>
    internal static Pair<IParagraphFormat, int>[] BuildParagraphRuns(ITextRun[] runs)
    {
        int index, length;
        List<Pair<IParagraphFormat, int>> result = new List<Pair<IParagraphFormat, int>>();
        if (runs.Length == 0)
        {
            return result.ToArray();
        }

        int count = runs.Length;
        bool addLast = true;
        length = 0;
        for (index = 0; index < count; index++)
        {
            length += runs[index].Text.Length;
            if (runs[index].Text.Contains(StringDecoder.DecodeString(312691213)))
            {
                Pair<IParagraphFormat, int> run = new Pair<IParagraphFormat, int>(runs[index].Paragraph, length);
                result.Add(run);
                if (index == count - 1)
                {
                    addLast = false;
                }

                length = 0;
            }
        }

        if (addLast)
        {
            Pair<IParagraphFormat, int> lastRun = new Pair<IParagraphFormat, int>(runs[count - 1].Paragraph, length);
            result.Add(lastRun);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Walks positions 0 through text.Length inclusive and cuts a segment wherever the current
    /// style or paragraph run is used up, or at the end. With length 10, paragraph lengths [10] and
    /// style lengths [4, 6], cuts fall at 4 and 10, giving two runs with styles 0 and 1. The length
    /// lists must cover the whole text, or indexing past their ends throws.
    /// </summary>
    private static ITextRun[] BuildTextRuns(string text, List<int> paragraphRunLengths, ItemCollection4<ChangeTrackingSettings> paragraphSheets, List<int> styleRunLengths, ItemCollection4<SettingsHolder> styleSheets, List<TextRangeRecord> fonts)
    {
        int position, styleIndex, paragraphIndex;
        PlainTextSegment segment;
        int segmentStart;
        TextStyle2 style;
        List<ITextRun> runs;
        int paragraphStart, styleStart, length;
        bool paragraphEnded, styleEnded;
        string segmentText;
        runs = new List<ITextRun>();
        styleIndex = 0;
        paragraphIndex = 0;
        paragraphStart = 0;
        styleStart = 0;
        segmentStart = 0;
        for (length = text.Length, position = 0; position <= length; position++)
        {
            int paragraphOffset = position - paragraphStart;
            int styleOffset = position - styleStart;
            paragraphEnded = paragraphOffset >= paragraphRunLengths[paragraphIndex];
            styleEnded = styleOffset >= styleRunLengths[styleIndex];
            if (styleEnded | paragraphEnded || position == length)
            {
                segment = new PlainTextSegment();
                segmentText = text.Substring(segmentStart, position - segmentStart);
                if (!string.IsNullOrEmpty(segmentText))
                {
                    segment.Text = segmentText;
                    style = styleSheets.broo(styleIndex).GetSettings().bmud();
                    // The font name is the font list entry at the style's FontIndex, trimmed of
                    // the ByteOrderMarkHelper.belg characters, the same trim FindOrAddFont
                    // compares with.
                    style.FontName = fonts[style.FontIndex].GetText().Trim(ByteOrderMarkHelper.belg.ToCharArray());
                    segment.Style.CopyFrom(style);
                    ParagraphPropertiesBuilder paragraph = paragraphSheets.broo(paragraphIndex).GetStateSettings().achx();
                    segment.Paragraph.CopyFrom(paragraph);
                    runs.Add(segment);
                    segmentStart = position;
                }
            }

            if (paragraphEnded)
            {
                paragraphIndex++;
                paragraphStart = position;
            }

            if (styleEnded)
            {
                styleIndex++;
                styleStart = position;
            }
        }

        return runs.ToArray();
    }

    /// <summary>
    /// Searches linearly by trimmed name. A missing name is appended as a new record whose mode is
    /// copied from fonts[0], so the list must not be empty, and the new index, the old Count, is
    /// returned.
    /// </summary>
    private static int FindOrAddFont(string fontName, List<TextRangeRecord> fonts)
    {
        for (int index = 0; index < fonts.Count; index++)
        {
            TextRangeRecord font = fonts[index];
            if (fontName == font.GetText().Trim(ByteOrderMarkHelper.belg.ToCharArray()))
            {
                return index;
            }
        }

        TextRangeRecord record = new TextRangeRecord();
        record.SetText(fontName);
        record.SetLength(1);
        record.SetOffset(0);
        record.SetCount(0);
        record.SetMode(fonts[0].GetMode());
        fonts.Add(record);
        return fonts.Count - 1;
    }
}
