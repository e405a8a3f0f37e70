/*
 * Renders TIFF frames as preview pages, one page per frame, with page numbers starting at 1. For
 * each save, the global image Cache settings are switched to disk-only with the preview's limits,
 * and they are restored afterwards even on failure.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal sealed class TiffFrameRenderer : ImagePreviewWriter
{
private readonly TiffImage image;
public TiffFrameRenderer(GalnoRas.Metadata.Options.PreviewOptions options, TiffImage image) : base(options, image)
{
this.image = image;
}
protected override int GetPageCount()
{
return image.Frames.Length;
}
protected override void SavePage(int pageNumber, Stream output)
{
ImageOptionsBase options;
CacheType cacheType = Cache.CacheType;
string cacheFolder = Cache.CacheFolder;
int maxDiskSpace = Cache.MaxDiskSpaceForCache;
int maxMemory = Cache.MaxMemoryForCache;
Cache.CacheType = CacheType.CacheOnDiskOnly;
Cache.CacheFolder = GetPreviewOptions().CacheFolder;
Cache.MaxDiskSpaceForCache = GetPreviewOptions().MaxDiskSpaceForCache;
Cache.MaxMemoryForCache = GetPreviewOptions().MaxMemoryForCache;
try
{
options = CreateImageOptions();
try
{
TiffFrame activeFrame = image.ActiveFrame;
try
{
// Page 1 selects Frames[0]; the previously active frame is put back even if saving throws.
image.ActiveFrame = image.Frames[pageNumber - 1];
image.Save(output, options);
}
finally
{
image.ActiveFrame = activeFrame;
}
ResizeStream(output);
}
finally
{
if (options != null)
{
options.Dispose();
}
}
}
finally
{
Cache.CacheType = cacheType;
Cache.CacheFolder = cacheFolder;
Cache.MaxDiskSpaceForCache = maxDiskSpace;
Cache.MaxMemoryForCache = maxMemory;
}
}
}
