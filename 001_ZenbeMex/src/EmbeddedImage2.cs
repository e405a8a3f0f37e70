/*
 * Supplies image bytes to the ImageSourceBase pipeline by building them with ResultBuilder for the
 * requested length.
 */
using System.Drawing;

internal sealed class EmbeddedImage2 : ImageSourceBase
{
    public EmbeddedImage2(GeometryBounds words, Size bounds)
        : base(words, bounds)
    {
    }

    protected override byte[] ReadImageBytes(int length)
    {
        return ResultBuilder.Build(emyk, length);
    }
}
