/*
 * Computes page, word and character counts for the PDF held by the metadata handler. Each page's
 * text is extracted in pure formatting mode as UTF-16 into a memory stream and decoded back. Page
 * texts are joined with no separator, and the character count is the length of that joined text.
 */
using DraneZo;
using DraneZo.Devices;
using DraneZo.Text;
using GalnoRas.Metadata.Formats.Document;
using System.IO;
using System.Text;

internal sealed class PdfStatisticsExtractor : DocumentStatisticsProvider2
{
    private readonly PdfMetadataHandler _documentAdapter;

    public PdfStatisticsExtractor(PdfMetadataHandler documentAdapter)
    {
        _documentAdapter = documentAdapter;
    }

    protected override DocumentStatistics ComputeStatistics()
    {
        var text = GetText();
        var wordsCount = CountWords(text);
        var characterCount = text.Length;
        var statistics = new DocumentStatistics();
        statistics.SetPageCount(_documentAdapter.GetValue().Pages.Count);
        statistics.SetWordCount(wordsCount);
        statistics.SetCharacterCount(characterCount);
        return statistics;
    }

    private StringBuilder GetText()
    {
        var text = new StringBuilder();

        foreach (Page page in _documentAdapter.GetValue().Pages)
        {
            // Each page gets a new stream and text device, and the same Unicode encoding both
            // writes and decodes the bytes.
            using (var stream = new MemoryStream())
            {
                var encoding = System.Text.Encoding.Unicode;
                var textDevice = new TextDevice(encoding);
                var extractionOptions = new TextExtractionOptions(TextExtractionOptions.TextFormattingMode.Pure);
                textDevice.ExtractionOptions = extractionOptions;
                textDevice.Process(page, stream);
                string extractedText = encoding.GetString(stream.ToArray());
                text.Append(extractedText);
            }
        }

        return text;
    }
}
