/*
 * Builds a cached raster image for a shape from the stored drawing state, publishing an info
 * message before and after.
 */
using zenvinor = ZenviNor;

internal sealed class TextLayoutFactory : IShapeReader
{
    private DrawingState7 state;
    public TextLayoutFactory(DrawingState7 state)
    {
        this.state = state;        
    }

    public CadRasterImage2 ReadShape(zenvinor::StreamContainer stream, EntityAppearance appearance)
    {
        MessageBus.Publish(ResourceStrings2.GetString(-923749627), LogLevel.Info);

        RasterLayerWrapper layer = new RasterLayerWrapper(this.state, appearance);
        CachedImage image = CachedImage.Create(layer.GetWidth(), layer.GetHeight(), layer);
        
        // The appearance may be null; its tag is copied to the image's user data only when both
        // are present.
        if (appearance != null)
        {
            if (appearance.GetTag() != null)
            {
                image.SetUserData(appearance.GetTag());
            }
        }

        MessageBus.Publish(ResourceStrings2.GetString(-923749613), LogLevel.Info);
        return image;
    }
}
