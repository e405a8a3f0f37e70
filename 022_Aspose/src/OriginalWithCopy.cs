/*
 * Pairs a PathData with a Clone of it taken once at construction; the getters return those two
 * stored references.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;

internal sealed class OriginalWithCopy
{
    private PathData copy;

    private PathData original;

    public OriginalWithCopy(PathData source)
    {
        original = source;
        copy = (PathData)original.Clone();
    }

    public PathData GetCopy()
    {
        return copy;
    }

    public PathData GetOriginal()
    {
        return original;
    }
}
