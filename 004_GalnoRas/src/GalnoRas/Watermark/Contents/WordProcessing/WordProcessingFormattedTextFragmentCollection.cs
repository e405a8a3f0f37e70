using ZenbeMex;
using GalnoRas.Watermark.Search;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Represents a collection of formatted text fragments in a Word Processing document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class WordProcessingFormattedTextFragmentCollection : FormattedTextFragmentCollection
    {
        /// <summary>
        /// Creates instance of Run and apply search formatting to it.
        /// </summary>
        /// <param name="document">Target document.</param>
        /// <param name="text">Run text.</param>
        /// <param name="fontStyle">Font attributes to apply.</param>
        /// <param name="foreground">Font color to apply.</param>
        /// <param name="highlight">Highlight color to apply.</param>
        /// <returns>Run with applied formatting.</returns>
        internal Run CreateRun(DocumentBase document, string text, GalnoRas.Watermark.Watermarks.Font fontStyle, GalnoRas.Watermark.Watermarks.Color foreground, GalnoRas.Watermark.Watermarks.Color highlight)
        {
            // Font attributes map one to one onto the run, except underline, which becomes either
            // single or none.
            var run = new Run(document, text);
            run.Font.Name = fontStyle.FamilyName;
            run.Font.Size = fontStyle.Size;
            run.Font.Bold = fontStyle.Bold;
            run.Font.Italic = fontStyle.Italic;
            run.Font.Underline = fontStyle.Underline ? Underline.Single : Underline.None;
            run.Font.StrikeThrough = fontStyle.Strikeout;
            run.Font.Color = ColorConverter.ToColor(foreground);
            // An empty highlight colour leaves the run's highlight unset.
            if (!highlight.IsEmpty)
            {
                run.Font.HighlightColor = ColorConverter.ToColor(highlight);
            }

            return run;
        }

        internal void CheckFragment(WordProcessingTextFormattedTextFragment part)
        {
            // A stale fragment means the document changed after this collection was built. It is
            // reported through ThrowCollectionModified.
            if (part.IsStale())
            {
                ArgumentGuard2.ThrowCollectionModified();
            }
        }
    }
}
