/*
 * Writes a plain-text document out as a one-slide presentation. CanSaveTo is built by pairing the
 * text loader's accepted types with the listed presentation formats. WriteOutput decodes the text
 * content as UTF-8 and places it in an unfilled, outline-free rectangle covering the whole first
 * slide. It then forces every text portion to solid black and saves in the format GetSaveFormat
 * picks for the presentation, while page-by-page saving is rejected.
 */
using System;
using System.IO;
using GalnoRas.Conversion.FileTypes;

internal sealed class PresentationTextSaver : ConversionJob
{
    #region Static Fields and Constants

    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(TxtLoadConverter.CanLoad, new[]
        {
            PresentationFileType.Ppt,
            PresentationFileType.Pps,
            PresentationFileType.Pptx,
            PresentationFileType.Ppsx,
            PresentationFileType.Odp,
            PresentationFileType.Otp,
            PresentationFileType.Potx,
            PresentationFileType.Potm,
            PresentationFileType.Pptm,
            PresentationFileType.Ppsm
        });

    #endregion

   #region Public Methods

    protected override void WriteOutput(IConvertibleDocument a, Stream b, System.Threading.CancellationToken c = default)
    {
        // The cast throws InvalidCastException for any document that is not a
        // TextDocumentConverter.
        var d = (TextDocumentConverter)a;

        using (var presentation = LoaderFactory2.CreatePresentation())
        {
            // All text goes into one shape on slide index 0, sized to the full slide.
            var shapes = presentation.Slides[0].Shapes;
            var autoShape = shapes.AddAutoShape(Aspose.Slides.ShapeType.Rectangle, 0, 0, presentation.SlideSize.Size.Width, presentation.SlideSize.Size.Height);
            var textFrame = autoShape.TextFrame;

            textFrame.Text = System.Text.Encoding.UTF8.GetString(d.Content().ToArray());

            autoShape.FillFormat.FillType = Aspose.Slides.FillType.NoFill;
            autoShape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.NoFill;

            foreach (var paragraph in textFrame.Paragraphs)
            {
                foreach (var textPosition in paragraph.Portions)
                {
                    // A solid black fill set on each portion gives every text run an explicit
                    // colour.
                    textPosition.PortionFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
                    textPosition.PortionFormat.FillFormat.SolidFillColor.Color = System.Drawing.Color.Black;
                }
            }

            var saveFormat = GetSaveFormat(presentation);
            presentation.Save(b, saveFormat);
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument a, Stream b, int c, System.Threading.CancellationToken l = default)
        => throw new NotSupportedException("Saving txt page by page is not supported");

	#endregion
}
