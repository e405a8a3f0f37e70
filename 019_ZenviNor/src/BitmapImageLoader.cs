/*
 * Loads images with BitmapImageReader and attaches a page description taken from a rasterization
 * pass. CanLoad succeeds when a read returns an image without throwing. Load calls
 * HandlerRegistry2.DisposeStream with the same id 123 used in the static registration, then calls
 * LoadImage. LoadImage reads the image and applies the load options. It then rasterizes once with
 * drawing suppressed to get the first page's size and resolution, and stores the resulting page
 * list as the image's descriptor. LoadBitmap only reads the image and sets no options or
 * descriptor.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Bitmap;
using ZenviNor.FileFormats.Cad;
using ZenviNor.ImageOptions;

internal sealed class BitmapImageLoader : IImageLoader2
{
    static BitmapImageLoader()
    {
        // A static constructor runs once per type, before its first use, so this registration
        // happens a single time.
        HandlerRegistry2.RegisterEntry(123, 17, 652442, -2);
    }

    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        try
        {
            // A null result and any exception thrown while parsing are both reported as not
            // loadable.
            return new BitmapImageReader(streamContainer.Stream).ReadImage() != null;
        }
        catch
        {
            return false;
        }
    }

    public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        HandlerRegistry2.DisposeStream<BitmapImage>(streamContainer, 123);

        return BitmapImageLoader.LoadImage(streamContainer.Stream, loadOptions);
    }

    public static BitmapImage LoadBitmap(Stream stream)
    {
        var reader = new BitmapImageReader(stream);
        return reader.ReadImage();
    }

    public static Image LoadImage(Stream stream, LoadOptions loadOptions)
    {
        var reader = new BitmapImageReader(stream);
        var bitmapImage = reader.ReadImage();
        if (loadOptions == null)
        {
            loadOptions = new LoadOptions();
        }

        bitmapImage.SetLoadOptions(loadOptions);

        var groupOptions = new GarmenixGroupOptions();
        groupOptions.VectorRasterizationOptions = new CadRasterizationOptions { ScaleMethod = ScaleType.None };
        // The next statement casts the dispatched rasterizer to CadPageRenderer and suppresses
        // drawing before RasterizeEntities is called, so the dispatch must return that type.
        IRasterizer rasterizer = ImageHandlerRegistry2.Dispatch(bitmapImage, FillMode.None, null);
        ((CadPageRenderer)rasterizer).SetDrawingSuppressed(true);
        var rasterizationOptions = groupOptions.VectorRasterizationOptions;

        var list = new List<ToleranceValue>();

        var pages = rasterizer.RasterizeEntities(groupOptions, null);
        var hasPage = false;
        ToleranceValue page = null;
        // Only the first page is used: its width, height and depth, plus the image's unit type,
        // configure the options before the rasterizer is initialized with that page's resolution.
        if (pages.Count > 0)
        {
            var resolution = pages[0].GetResolution();
            var size = new SizeF(pages[0].GetPageWidth(), pages[0].GetPageHeight(), pages[0].GetPageDepth());
            rasterizationOptions.PageWidth = size.Width;
            rasterizationOptions.PageHeight = size.Height;
            rasterizationOptions.PageDepth = size.Depth;
            rasterizationOptions.UnitType = bitmapImage.UnitType;
            rasterizer.Initialize(groupOptions, resolution);
            page = rasterizer.GetOptions();
            if (page != null)
            {
                hasPage = true;
                list.Add(page);
            }
        }

        // When there are no pages, or GetOptions returned null, one fallback entry is built from
        // the options' current page width and height.
        if (!hasPage)
        {
            list.Add(new ToleranceValue(rasterizationOptions.PageWidth, rasterizationOptions.PageHeight));
        }

        bitmapImage.SetDescriptor(new PageImage(list.ToArray(), bitmapImage.UnitType));
        bitmapImage.GetDescriptor().gizt(bitmapImage.gizu());
        return bitmapImage;
    }
}
