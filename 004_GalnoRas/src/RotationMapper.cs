/*
 * Rotates a page's image by the rotation mapped to its page number, and returns image.Copy() for
 * pages with no entry.
 */
using System.Collections.Generic;
using GalnoRas.Viewer.Options;

internal sealed class RotationMapper : INodeTransformer
{
    private readonly Dictionary<int, Rotation> rotations;

    public RotationMapper(Dictionary<int, Rotation> rotations)
    {
        this.rotations = rotations;
    }

    public ImageWrapper3 __na3ecfee1e576496097593395(int pageNumber, ImageWrapper3 image)
    {
        if (this.rotations.ContainsKey(pageNumber))
        {
            Rotation rotation = this.rotations[pageNumber];
            return image.Rotate(rotation);
        }
        return image.Copy();
    }
}
