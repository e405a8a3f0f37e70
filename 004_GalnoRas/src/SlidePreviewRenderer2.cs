/*
 * Renders a preview image for each selected slide of a presentation. RenderPreviewPages returns at
 * once unless the processor's inner document is a Presentation and preview options are present.
 * For each included slide index it asks the options for an output stream and skips the slide when
 * none is given. Otherwise it renders a thumbnail, resizes it to the target width and saves it in
 * the format chosen by the options. The stream is then returned to the options, whether saving
 * succeeded or not. GetPreviewSize supplies the target size, and ResizeToWidth keeps the aspect
 * ratio.
 */
using Aspose.Slides;
using GalnoRas.Signature.Options;
using System.Drawing;
using System.IO;

internal sealed class SlidePreviewRenderer2 : TypeCache<SlidePreviewRenderer2>, IVisitor
{
    public void RenderPreviewPages(PreviewProcessor processor)
    {
        Presentation presentation = processor.GetDocument().GetInnerDocument() as Presentation;
        PreviewOptions options = processor.GetPreviewOptions();
        if (presentation == null || options == null)
        {
            return;
        }

        int slideCount = presentation.Slides.Count;
        System.Drawing.Imaging.ImageFormat format = PreviewFormatExtensions.ToImageFormat(options.PreviewFormat);

        for (int pageIndex = 0; pageIndex < slideCount; pageIndex++)
        {
            // Pages are zero-based slide indexes, and excluded pages get no stream at all.
            if (!options.IsPageIncluded(pageIndex))
            {
                continue;
            }

            var pageData = new PreviewPageData(processor, pageIndex);
            Stream stream = options.CreatePageStream(pageData);
            if (stream == null)
            {
                continue;
            }

            ISlide slide = presentation.Slides[pageIndex];
            Size size = GetPreviewSize(options, presentation, pageIndex);
            // Resolution is treated as DPI relative to 96, so 192 gives a scale of 2.
            float scale = options.Resolution / 96f;

            try
            {
                // A zero scale, from a resolution of 0, renders at the computed pixel size
                // instead. Both images are disposed at the end of each slide's iteration.
                using (Image thumbnail = scale == 0f ? slide.GetThumbnail(size) : slide.GetThumbnail(scale, scale))
                using (Image resized = ResizeToWidth(thumbnail, size.Width))
                {
                    resized.Save(stream, format);
                }
            }
            finally
            {
                // The stream is handed back after the image has been saved, or when rendering fails.
                options.ReleasePageStream(pageData, stream);
            }
        }
    }

    private Size GetPreviewSize(PreviewOptions options, Presentation presentation, int pageIndex)
    {
        SizeF slideSize = presentation.SlideSize.Size;
        // A width or height of 0 in the options falls back to the slide's own size. The int cast
        // truncates fractions, so 720.6 becomes 720.
        float width = options.Width != 0 ? options.Width : slideSize.Width;
        float height = options.Height != 0 ? options.Height : slideSize.Height;
        return new Size((int)width, (int)height);
    }

    private Image ResizeToWidth(Image image, int width)
    {
        // Height follows from the aspect ratio: a 1000×750 thumbnail resized to width 800 gives
        // 800 / 1000 × 750 = 600. Only the target width is used here.
        int height = (int)((double)width / image.Width * image.Height);
        var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            // A white background fills any transparent areas of the thumbnail in the saved image.
            graphics.Clear(Color.White);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(image, 0, 0, width, height);
        }

        return bitmap;
    }
}
