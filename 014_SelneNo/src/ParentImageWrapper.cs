/*
 * Exposes the ParentImage of the inherited pixelLoader, which must be a MemoryManagedBase; both
 * get and set go straight through to it.
 */
using SelneNo;

internal sealed class ParentImageWrapper : LazyRasterImage
{
    public override RasterImage ParentImage
    {
        get
        {
            return obtainParentImage().ParentImage;
        }
        set
        {
            var cacheContext = obtainParentImage();
            var parentImage = value;
            cacheContext.ParentImage = parentImage;
        }
    }

    private MemoryManagedBase obtainParentImage()
    {
        return pixelLoader as MemoryManagedBase;
    }
}
