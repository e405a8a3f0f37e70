using System;

internal static class NodeFactory
{
    /// <summary>
    /// Creates the renderer for the image source.
    /// </summary>
    /// <param name="source">The image source.</param>
    /// <param name="image">The image.</param>
    /// <param name="region">The region.</param>
    /// <returns>The renderer.</returns>
    /// <exception cref="ArgumentNullException">The source is null.</exception>
    public static ITagCollection Create(ImageSource source, RasterImageBase image, BlockRegion region)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }
        // TypedStream is the default, and it is kept when the source has flags set or its kind
        // matches no case below.
        ITagCollection creator = new TypedStream(image, source, region);
        // A specific renderer is only chosen when no flags are set; any nonzero flag keeps the
        // default.
        if (source.GetFlags() == 0)
        {
            switch (ItemKindResolver.Resolve(source))
            {
                case ItemKind.Text:
                    creator = new TextRenderer2(image, source, region);
                    break;
                case ItemKind.Image:
                    creator = new ImageRenderer(image, source, region);
                    break;
                case ItemKind.ColorMap:
                    creator = new ColorMapFrame(image, source, region);
                    break;
                case ItemKind.Shape:
                    creator = new ShapeRenderer(image, source, region);
                    break;
            }
        }
        return creator;
    }
}
