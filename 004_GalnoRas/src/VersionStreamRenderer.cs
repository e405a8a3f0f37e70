/*
 * Renders the annotations of the latest version onto a document's image and returns the result
 * with the version data embedded. The image is saved in the document's format and reloaded so its
 * pixels can be captured before annotating; the annotated output is reloaded to capture pixels
 * again, and the blocks that differ between the two captures go with the versions list to
 * AnnotationXmpWriter. Any failure is wrapped in an AnnotatorException with a localized message.
 */
using System;
using System.Globalization;
using System.IO;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using SelneNo;

#nullable enable
internal sealed class VersionStreamRenderer
{
    private readonly CultureInfo culture;
    private readonly ICultureFormatter localizer;
    private readonly AnnotationProcessor<SelneNo.Image> imageHandler;

    public VersionStreamRenderer(CultureInfo culture_, ICultureFormatter localizer_, AnnotationProcessor<SelneNo.Image> imageHandler_)
    {
        culture = culture_;
        localizer = localizer_;
        imageHandler = imageHandler_;
    }

    internal Stream RenderVersionStream(Document document_, VersionsList versionsList_)
    {
        try
        {
            // get the image to which annotation should be applied
            using(var inputImage_ = VersionImageHelper.LoadVersionImage(document_, versionsList_))
            {
                // create output stream and annotate image
                var stream_ = new MemoryStream();

                // The latest version's annotations are taken here and written back with
                // ReplaceLastVersion just before embedding.
                var annotations_ = versionsList_.GetVersion();

                var imageOptions_ = VersionImageHelper.GetImageOptions(document_.Stream);

                byte[] pixels_;
                using(Stream tempStream_ = new MemoryStream())
                {
                    inputImage_.Save(tempStream_, imageOptions_);
                    // Saving leaves the stream at its end, so it is rewound before the image is
                    // loaded back from it.
                    tempStream_.Seek(0, SeekOrigin.Begin);

                    using(var image_ = ImageLoader9.Load(tempStream_))
                    {
                        using(var bitmap_ = ((RasterImage) image_).ToBitmap())
                        {
                            pixels_ = ImageBlockHelper.ReadPixelBytes(bitmap_);
                        }
                        imageHandler.Process(image_, annotations_, Array.Empty<object>());
                        image_.Save(stream_, imageOptions_);
                    }
                }

                // Rewound for the same reason after the annotated image is saved; without it the
                // reload would start at the end of the data.
                stream_.Seek(0, SeekOrigin.Begin);

                byte[] imageBytes_;
                using(var image_ = ImageLoader9.Load(stream_))
                {
                    using(var bitmap_ = ((RasterImage) image_).ToBitmap())
                    {
                        imageBytes_ = ImageBlockHelper.ReadPixelBytes(bitmap_);
                    }
                }

                stream_.Seek(0, SeekOrigin.Begin);
                versionsList_.ReplaceLastVersion(annotations_);
                return AnnotationXmpWriter.GetInstance().EmbedAnnotations(stream_, versionsList_, ImageBlockHelper.FindChangedBlocks(pixels_, imageBytes_), null);
            }
        }
        catch(Exception e)
        {
            throw new AnnotatorException(localizer.LocalizeWithCulture("CANNOT.ADD.ANNOTATIONS.TO.IMAGE", culture), e);
        }
    }
}
