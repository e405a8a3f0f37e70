/*
 * Exports chosen pages of a presentation to PDF. Each page number is turned into a one-based slide
 * number through the notes-page renderer. The document is then saved with PdfOptions built from
 * the global font settings, using a four-argument Save overload found by reflection. When that
 * overload is absent, it falls back to the three-argument Save without options.
 */
using Aspose.Slides.Export;
using System;
using System.IO;
using System.Reflection;

internal sealed class PdfExporter : ImageExporterBase
{
    private readonly NotesPageRenderer renderer;
    private NotesPageRenderer GetRenderer()
    {
        return this.renderer;
    }

    protected internal override void Export(int[] pageNumbers, System.IO.Stream output)
    {
        int[] slideIndices = this.ToPresentationIndices(pageNumbers);
        this.SaveToPdf(output, slideIndices);
    }
    private int[] ToPresentationIndices(int[] pageNumbers)
    {
        int[] array = new int[pageNumbers.Length];
        for (int i = 0; i < pageNumbers.Length; i++)
        {
            // Adds one to the renderer's presentation index: an index of 0 becomes slide 1, and 4
            // becomes 5. The array stays the same length and order as pageNumbers.
            array[i] = this.GetRenderer().GetPresentationPageIndex(pageNumbers[i]) + 1;
        }
        return array;
    }
    private void SaveToPdf(System.IO.Stream output, int[] slides)
    {
        // The overload is looked up on the document's run-time type. If it is missing, the plain
        // Save below runs and none of the PdfOptions settings take effect.
        MethodInfo method = this.GetRenderer().GetDocument().GetType().GetMethod("Save", new Type[]
        {
            typeof(Stream),
            typeof(int[]),
            typeof(SaveFormat),
            typeof(ISaveOptions)
        });
        if (method != null)
        {
            PdfOptions conversionOptions = this.CreatePdfOptions();
            method.Invoke(this.GetRenderer().GetDocument(), new object[]
            {
                output,
                slides,
                SaveFormat.Pdf,
                conversionOptions
            });
            return;
        }
        this.GetRenderer().GetDocument().Save(output, slides, SaveFormat.Pdf);
    }
    private PdfOptions CreatePdfOptions()
    {
        PdfOptions pdfOptions = new PdfOptions();
        pdfOptions.ShowHiddenSlides = FontSettings2.RenderHiddenPages;
        pdfOptions.DefaultRegularFont = FontSettings2.DefaultFontName;
        // Sets the resolution only when it is positive; zero or a negative value leaves PdfOptions
        // at its default.
        if (FontSettings2.PresentationOptions.Resolution.Value > 0)
        {
            pdfOptions.SufficientResolution = (float)FontSettings2.PresentationOptions.Resolution.Value;
        }
        // With comments on, they are placed to the right and comments without an author are shown
        // too. With comments off, the position is set to None explicitly.
        if (FontSettings2.RenderComments)
        {
            pdfOptions.NotesCommentsLayouting.CommentsPosition = CommentsPositions.Right;
            pdfOptions.NotesCommentsLayouting.ShowCommentsByNoAuthor = true;
        }
        else
        {
            pdfOptions.NotesCommentsLayouting.CommentsPosition = CommentsPositions.None;
        }
        // With notes off, NotesPosition is left at whatever value a new PdfOptions starts with.
        if (FontSettings2.RenderNotes)
        {
            pdfOptions.NotesCommentsLayouting.NotesPosition = NotesPositions.BottomFull;
        }
        return pdfOptions;
    }
}
