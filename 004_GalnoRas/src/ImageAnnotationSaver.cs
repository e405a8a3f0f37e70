/*
 * SaveVersion detects the format from the document stream and chooses a writer. CAD formats write
 * straight to the output. TIFF and every other format produce an intermediate stream, which is
 * loaded as an image and saved to the output. LoadVersions reads versions back in three ways: from
 * per-frame XMP for the TIFF family, from a temporary PNG rasterized from CAD, or from the raster
 * image directly. WriteVersions only forwards to the injected IVersionSaver. Culture and localizer
 * are handed to each writer and also localize the error raised when loading fails.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using SelneNo;
using SelneNo.FileFormats.Tiff;

/// <summary>
/// Stores and loads annotation versions for raster, TIFF and CAD images. CAD formats are written by
/// their own writer; all other formats are re-encoded through an SelneNo image.
/// </summary>
internal sealed class ImageAnnotationSaver : IVersionStore
{
    private readonly System.Globalization.CultureInfo culture;
    private readonly ICultureFormatter localizer;
    /// <summary>
    /// Used only by WriteVersions.
    /// </summary>
    private readonly IVersionSaver service;
    /// <summary>
    /// Holds the annotation processor passed to the TIFF writer and the stream renderer, not a
    /// settings object.
    /// </summary>
    private readonly AnnotationProcessor<SelneNo.Image> settings;
    
    public ImageAnnotationSaver(IVersionSaver versionSaver, AnnotationProcessor<SelneNo.Image> processor, System.Globalization.CultureInfo cultureInfo, ICultureFormatter formatter)
    {
        service = versionSaver;
        settings = processor;
        culture = cultureInfo;
        localizer = formatter;
    }
    
    public void SaveVersion(System.IO.Stream output, GalnoRas.Annotation.Document document, GalnoRas.Annotation.Models.VersionsList versions, GalnoRas.Annotation.Options.SaveOptions options)
    {
        DocumentFormat2 format;
        System.IO.Stream stream = null;
        SelneNo.Image image;
        try
        {
            format = DocumentTypeDetector.DetectFormat(document.Stream, string.Empty);
            switch (format)
            {
                case DocumentFormat2.Dwg:
                case DocumentFormat2.Dxf:
                case DocumentFormat2.Dwf:
                case DocumentFormat2.Dwt:
                {
                    CadVersionWriter cadWriter = new CadVersionWriter(culture, localizer);
                    cadWriter.WriteVersion(output, document, versions);
                    // CAD output is complete here, so the method returns before the image load,
                    // save and dispose steps below.
                    return;
                }
                case DocumentFormat2.Tif:
                case DocumentFormat2.Tiff:
                {
                    AnnotatedTiffWriter tiffWriter = new AnnotatedTiffWriter(culture, localizer, settings);
                    // Only the TIFF path uses the save options; the default branch ignores them.
                    stream = tiffWriter.WriteAnnotatedTiff(document, options, versions);
                    image = ImageLoader9.Load(stream);
                    break;
                }

                default:
                {
                    VersionStreamRenderer renderer = new VersionStreamRenderer(culture, localizer, settings);
                    stream = renderer.RenderVersionStream(document, versions);
                    image = ImageLoader9.Load(stream);
                    break;
                }
            }
        }
        catch (System.Exception exception)
        {
            // Any failure in detecting, writing or loading, including in the CAD branch, becomes a
            // corrupted-file exception with a localized message and the original as inner
            // exception.
            throw new GalnoRas.Annotation.Exceptions.CorruptedOrDamagedFileException(localizer.LocalizeWithCulture("CANNOT.OPEN.IMAGE", culture), exception);
        }
        
        // Saving runs outside the try, so its failures propagate unwrapped rather than as the
        // corrupted-file exception.
        image.Save(output);
        image.Dispose();
        stream?.Dispose();
    }
    
    public void SaveVersion(System.IO.Stream output, GalnoRas.Annotation.Document document, GalnoRas.Annotation.Models.VersionsList versions)
    {
        // Delegates with a fresh default SaveOptions, which only matters for TIFF input.
        SaveVersion(output, document, versions, new GalnoRas.Annotation.Options.SaveOptions());
    }
    
    public GalnoRas.Annotation.Models.VersionsList LoadVersions(GalnoRas.Annotation.Document document)
    {
        GalnoRas.Annotation.Models.VersionsList versions = null;
        if (VersionImageHelper.IsTiffFamily(document.Stream))
        {
            var annotations = new List<AnnotationBase>();
            var isFollowingFrame = false;
            using (var image = (SelneNo.FileFormats.Tiff.TiffImage) ImageLoader9.Load(document.Stream))
            {
                for (int i = 0; i < image.Frames.Length; i++)
                {
                    // Each frame is copied into a standalone single-frame TiffImage so its XMP can
                    // be read separately.
                    using (var frame = TiffFrame.CopyFrame(image.Frames[i]))
                    using (var frameImage = new TiffImage(frame))
                    {
                        if (i == 0)
                        {
                            // Versions come from the first frame only; later frames contribute
                            // only annotations.
                            versions = AnnotationXmpWriter.GetInstance().ExtractVersions(frameImage, false, true);
                        }

                        foreach (AnnotationBase annotation in AnnotationXmpWriter.GetInstance().ExtractAnnotations(frameImage, false))
                        {
                            // Watermarks are kept only from the first frame, while all other
                            // annotation types are collected from every frame. For example, three
                            // frames that each hold a watermark and one text annotation yield one
                            // watermark and three texts.
                            if (!(annotation.Type == AnnotationType.Watermark && isFollowingFrame))
                            {
                                annotations.Add(annotation);
                            }
                        }

                        isFollowingFrame = true;
                    }
                }
            }

            // If the first frame has an empty version list, the collected annotations become a
            // single version. If it had no version list at all, null is returned.
            if (versions != null && versions.VersionsDictionary.Count == 0)
            {
                versions.AddVersion(annotations);
            }

            return versions;
        }
        else if (VersionImageHelper.IsCadFormat(document.Stream))
        {
            // A GUID name gives each call its own temporary PNG path.
            var fileName = System.Guid.NewGuid().ToString();
            using (var eldeTix = EldeTixLoader2.Load(document.Stream))
            {
                // The CAD drawing is rasterized to a 1600 by 1600 PNG on a white background so
                // versions can be read from a raster image.
                eldeTix.Save(System.IO.Path.GetTempPath() + "\\" + fileName + ".png",
                    new ZenviNor.ImageOptions.PngOptions()
                    {
                        VectorRasterizationOptions = new ZenviNor.ImageOptions.CadRasterizationOptions()
                        {
                            BackgroundColor = ZenviNor.Color.White,
                            PageWidth = 1600,
                            PageHeight = 1600
                        }
                    });
            }

            using (var rasterImage = ImageLoader9.Load(System.IO.Path.GetTempPath() + "\\" + fileName + ".png") as RasterImage)
            {
                // Uses the same extraction flags as the plain raster branch, unlike the TIFF
                // branch.
                versions = AnnotationXmpWriter.GetInstance().ExtractVersions(rasterImage, true, false);
            }

            // The temporary PNG is removed once its versions have been read.
            System.IO.File.Delete(System.IO.Path.GetTempPath() + "\\" + fileName + ".png");
        }
        else
        {
            using (var rasterImage = ImageLoader9.Load(document.Stream) as RasterImage)
            {
                versions = AnnotationXmpWriter.GetInstance().ExtractVersions(rasterImage, true, false);
            }
        }

        return versions;
    }
    
    public void WriteVersions(System.IO.Stream output, GalnoRas.Annotation.Document document, GalnoRas.Annotation.Models.VersionsList versions)
    {
        // The forwarded call takes the document first and the output stream second, the reverse of
        // this method's order.
        service.SaveVersion(document, output, versions);
    }
}
