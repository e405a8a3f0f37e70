/*
 * Exports a raster image in one of two ways: directly, when it is a CachedRasterImage or
 * DrawableElement, or as merged pages, where BeginExport stores the image and Paint later renders
 * it at 96 dpi. ExportDirectly and Paint send output the same way. When the options toggle is on,
 * bytes go first to a randomly named temp file, which is then rewound, compressed into the real
 * output and deleted. Otherwise the bytes go straight to the output stream.
 */
using ZenviNor;
using System;
using System.IO;

internal sealed class ImageExporter3 : TextPainterBase {
    // Image kept for the later page rendering
    private CadRasterImage2 exportedImage;

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923565382);
    }

    /// <summary>
    /// Only these two image kinds have a branch in ExportDirectly, so any other image yields false
    /// here.
    /// </summary>
    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options)
    {
        if (image is CachedRasterImage || image is DrawableElement)
        {
            return true;
        }
        return false;
    }

    protected override bool IsMergedExport()
    {
        return true;
    }

    protected override void ExportDirectly(CadRasterImage2 image, System.IO.Stream output, ImageBase options, ZenviNor.Rectangle bounds)
    {
        // stream starts as output and is swapped for a temp FileStream only when the toggle is
        // enabled; the finally block checks stream != output to tell whether there is a temp file
        // to dispose and delete.
        System.IO.Stream stream = output;
        string text = string.Empty;
        bool flag = false;
        if (((IToggle)options).GetEnabled())
        {
            text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            flag = true;
            stream = new FileStream(text, FileMode.Create);
        }
        try
        {
            if (image is CachedRasterImage)
            {
                using (StreamContainer streamContainer = new StreamContainer(stream))
                {
                    BinaryRecordWriter7 writer = new BinaryRecordWriter7(streamContainer);
                    writer.WriteDocument((CachedRasterImage)image);
                }
            }
            else if (image is DrawableElement)
            {
                int dpi = (int)System.Math.Round(96d);
                RasterPageImage page = new RasterPageImage(image.GetBounds(), dpi);
                page.SetTag(image.GetUserData());
                DrawableElement element = image as DrawableElement;
                WhiteColoredEntity entity = options.GetLoader() as WhiteColoredEntity;
                // The loader from options is cast with as, so a loader of any other type reaches
                // BuildElement as null.
                ShapeRenderer10 renderer = new ShapeRenderer10(element.BuildElement(entity), page);
                renderer.Render();
                using (var jp2Image = page.ToEldeTix())
                {
                    jp2Image.Save(stream);
                }
            }
            if (flag)
            {
                // Writing left the temp stream at its end, so it must be rewound or Compress would
                // read nothing.
                stream.Position = 0L;
                StreamCompression.Compress(stream, output, ResourceStrings2.GetString(-923696451));
            }
        } finally {
            try
            {
                if (stream != output)
                {
                    stream.Dispose();
                    System.IO.File.Delete(text);
                }
            }
            catch
            {}
        }
    }

    // Store the image for later page rendering
    protected override void BeginExport(CadRasterImage2 image, System.IO.Stream output, ImageBase options, ImageExporter4.PageInfo pageInfo, ZenviNor.Rectangle bounds, bool merged)
    {
        // Paint reads this field for the page tag, so BeginExport has to run before Paint.
        exportedImage = image;
    }

    protected override void Paint(ImageExporter4.PageInfo pageInfo, ToleranceValue tolerance, System.IO.Stream output, ImageBase options, ZenviNor.Rectangle bounds)
    {
        System.IO.Stream stream = output;
        string text = string.Empty;
        bool flag = false;
        if (((IToggle)options).GetEnabled())
        {
            text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            flag = true;
            stream = new FileStream(text, FileMode.Create);
        }
        try
        {
            int dpi = (int)System.Math.Round(96d);
            // The page rectangle starts at the origin and takes its other two values from the
            // tolerance's rounded scale and offset, unlike ExportDirectly, which uses the image's
            // own bounds.
            RasterPageImage page = new RasterPageImage(new ZenviNor.Rectangle(0, 0, tolerance.GetRoundedScale(), tolerance.GetRoundedOffset()), dpi);
            page.SetTag(exportedImage.GetUserData());
            // Here the renderer is built from the tolerance itself, not from an element built from
            // an image.
            ShapeRenderer10 renderer = new ShapeRenderer10(tolerance, page);
            renderer.Render();
            using (var jp2Image = page.ToEldeTix())
            {
                jp2Image.Save(stream);
            }
            if (flag)
            {
                stream.Position = 0L;
                StreamCompression.Compress(stream, output, ResourceStrings2.GetString(-923696451));
            }
        } finally {
            try
            {
                if (stream != output)
                {
                    stream.Dispose();
                    System.IO.File.Delete(text);
                }
            }
            catch
            {}
        }
    }
}
