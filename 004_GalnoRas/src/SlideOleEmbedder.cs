/*
 * Opens a presentation from the stream and adds an OLE object frame carrying the payload to each
 * slide listed in the settings. The frame is placed at GetSequence and GetOffset with width
 * GetSize and height GetChecksum. The presentation is then trimmed and saved to a new stream.
 */
using Aspose.Slides;
using Aspose.Slides.DOM.Ole;
using System.IO;

internal sealed class SlideOleEmbedder : IStreamEncryptor
{
    public Stream Encrypt(System.IO.Stream stream, PageObjectData settings)
    {
        Dimensions4 dimensions = new Dimensions4(settings.GetPayload(), settings.GetName());
        using (PresentationLoader7 loader = new PresentationLoader7(stream, dimensions, true))
        {
            int[] pages = settings.GetPageNumbers();
            foreach (var page in pages)
            {
                // Page numbers count from 1, so page 1 maps to Slides[0].
                var masterSlide =  loader.Presentation.Slides[page - 1];
                // A size or checksum at or below zero is replaced with the slide width or height
                // on the first page. Later pages see the positive value, and the caller's settings
                // object keeps the change.
                if (settings.GetSize() <= 0)
                {
                    settings.SetSize(System.Convert.ToInt32(loader.Presentation.SlideSize.Size.Width));
                }
                if (settings.GetChecksum() <= 0)
                {
                    settings.SetChecksum(System.Convert.ToInt32(loader.Presentation.SlideSize.Size.Height));
                }
                IOleEmbeddedDataInfo embeddedFileName = new OleEmbeddedDataInfo(settings.GetPayload2(), settings.GetExtension());
                masterSlide.Shapes.AddOleObjectFrame(settings.GetSequence(), settings.GetOffset(), settings.GetSize(), settings.GetChecksum(), embeddedFileName);
            }
            PresentationHelper.TrimSlides(loader.Presentation);
            return PresentationHelper.SaveToStream(loader.Presentation, settings.GetPayload());
        }
    }
}
