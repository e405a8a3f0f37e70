/*
 * Loads DICOM pages stored as embedded JPEG 2000 fragments. Each page's offset and length select a
 * slice of the source stream, which a JPEG 2000 loader decodes into a raster stored on that page.
 * Partial ARGB loads go through the resource bridge, and partial raw-data loads are not supported.
 */
using System;
using System.IO;

internal sealed class MultiPageLoader : DicomFragmentReader
{
    protected override void LoadPartialArgb32(SelneNo.Rectangle rectangle, int pageIndex, SelneNo.IPartialArgb32PixelLoader pixelLoader)
    {
        object[] args = new object[] { this, rectangle, pageIndex, pixelLoader };
        Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "QSUHU1,CV:", args);
    }

    protected override void LoadPartialRawData(SelneNo.Rectangle rectangle, int pageIndex, SelneNo.IPartialRawDataLoader rawDataLoader)
    {
        throw new NotSupportedException();
    }

    protected override void LoadPage(SelneNo.Image image, Stream stream, int pageIndex, SelneNo.LoadOptions loadOptions)
    {
        PageInfo page = pagesInfo[pageIndex];
        SelneNo.StreamContainer container = new SelneNo.StreamContainer(new StreamSegment3(stream, page.Offset, page.Length));
        SelneNo.IImageLoader loader = SelneNo.ImageLoadersRegistry.GetFirstSupportedDescriptorByFileFormat(SelneNo.FileFormat.Jpeg2000).CreateInstance();
        if (loader is IPixelSource pixelSource)
        {
            // Sharing the memory manager makes the decoded raster draw from the owning image's
            // memory budget.
            pixelSource.MemoryMgr = image.GetMemoryManager();
        }

        SelneNo.RasterImage raster = (SelneNo.RasterImage)loader.Load(container, new SelneNo.LoadOptions());
        // Attaching the container ties the stream slice to the raster that reads from it.
        raster.AttachStreamContainer(container);
        (page.Data as IDisposable)?.Dispose();
        page.Data = raster;
    }
}
