/*
 * Image proxy whose constructors each record whether the loaded image has a depth of at least 8;
 * GetIsEmpty reports not empty for shallower images and otherwise defers to the base check.
 */
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class VersionedReader : ImageProxy
{
    private bool hasFullDepth;

    public VersionedReader(System.IO.Stream stream) : base(stream)
    {
        hasFullDepth = GetImage().Depth() >= 8;
    }

    public VersionedReader(string path) : base(path)
    {
        hasFullDepth = GetImage().Depth() >= 8;
    }

    public VersionedReader(RasterCanvas canvas) : base(canvas)
    {
        hasFullDepth = GetImage().Depth() >= 8;
    }

    public override bool GetIsEmpty()
    {
        if (!hasFullDepth)
        {
            return false;
        }

        return base.GetIsEmpty();
    }
}
