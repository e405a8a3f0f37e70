/// <summary>
/// Computes statistics for a presentation. The character count is the length of all slide text
/// joined together, the word count comes from CountWords on that text, and the page count is the
/// number of slides. If reading the presentation text throws, GetText logs a warning and returns an
/// empty builder. The text-based counts then come from empty text, while the slide count is still
/// read.
/// </summary>
internal sealed class PresentationStatisticsProvider : DocumentStatisticsProvider2
{
    private readonly PresentationDocument document;

    public PresentationStatisticsProvider(PresentationDocument document)
    {
        this.document = document;
    }

    protected override GalnoRas.Metadata.Formats.Document.DocumentStatistics ComputeStatistics()
    {
        // Slide texts are joined with a single space between them, so slides "Hi" and "There" give a
        // character count of 8.
        System.Text.StringBuilder text = GetText();
        int wordCount = CountWords(text);
        int textLength = text.Length;
        // Read straight from the slides, so it holds even when the text could not be extracted.
        int slideCount = document.GetValue().Slides.Count;
        GalnoRas.Metadata.Formats.Document.DocumentStatistics statistics = new GalnoRas.Metadata.Formats.Document.DocumentStatistics();
        statistics.SetCharacterCount(textLength);
        statistics.SetWordCount(wordCount);
        statistics.SetPageCount(slideCount);
        return statistics;
    }

    private System.Text.StringBuilder GetText()
    {
        Aspose.Slides.IPresentationText presentationText = null;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        try
        {
            presentationText = document.GetPresentationText();
        }
        catch
        {
            GalnoRas.Metadata.Logging.Logging.LogWarning("GetPresentationText Error");
            return sb;
        }
        foreach (Aspose.Slides.ISlideText slideText in presentationText.SlidesText)
        {
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }
            sb.Append(slideText.Text);
        }
        return sb;
    }
}
