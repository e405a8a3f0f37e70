/*
 * Reads the text of one slide, or of every slide in a presentation, as lines, one line per
 * LoadNext call. Slides are visited in index order. Each slide's paragraphs are joined with line
 * breaks into a StringReader, which is drained before the next slide is built. Slides whose text
 * is empty are skipped, and each line has trailing whitespace trimmed.
 */
using System.IO;
using System.Text;
using Aspose.Slides;
using Aspose.Slides.Util;

internal sealed class SlideTextReader : LineTextReader
{
    private readonly IntRangeEnumerator slideRange;

    private Presentation presentation;

    private TextReader reader;

    public SlideTextReader(Presentation presentation, int? slideIndex)
    {
        this.presentation = presentation;
        // A null slide index covers slides 0 through Count - 1; a given index limits the range to
        // that one slide.
        slideRange = new IntRangeEnumerator(!slideIndex.HasValue ? 0 : slideIndex.Value, !slideIndex.HasValue ? presentation.Slides.Count - 1 : slideIndex.Value);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && presentation != null)
        {
            // Only the reference is dropped; the presentation itself is not disposed here.
            presentation = null;
        }

        base.Dispose(disposing);
    }

    protected override bool LoadNext()
    {
        if (ReadNextLine())
        {
            return true;
        }

        if (!slideRange.MoveNext())
        {
            return false;
        }

        if (reader != null)
        {
            reader.Dispose();
            reader = null;
        }

        string text = GetSlideText();
        // An empty slide recurses to the next one, adding one stack frame for each consecutive
        // empty slide.
        if (string.IsNullOrEmpty(text))
        {
            return LoadNext();
        }

        reader = new StringReader(text);
        return ReadNextLine();
    }

    private bool ReadNextLine()
    {
        string line = null;
        if (reader != null)
        {
            line = reader.ReadLine();
        }

        if (line == null)
        {
            return false;
        }

        Initialize(line.TrimEnd());
        return true;
    }

    private string GetSlideText()
    {
        int slideIndex = slideRange.Current.Value;
        ITextFrame[] frames = SlideUtil.GetAllTextBoxes(presentation.Slides[slideIndex]);
        StringBuilder text = new StringBuilder();
        for (int frameIndex = 0; frameIndex < frames.Length; frameIndex++)
        {
            for (int paragraphIndex = 0; paragraphIndex < frames[frameIndex].Paragraphs.Count; paragraphIndex++)
            {
                string paragraphText = frames[frameIndex].Paragraphs[paragraphIndex].Text;
                // No line break follows the last paragraph of the last frame, so the text has no
                // empty trailing line. Two empty paragraphs still produce one line break, which
                // reads as one empty line.
                if (frameIndex == frames.Length - 1 && paragraphIndex == frames[frameIndex].Paragraphs.Count - 1)
                {
                    text.Append(paragraphText);
                }
                else
                {
                    text.AppendLine(paragraphText);
                }
            }
        }

        return text.ToString();
    }
}
