/*
 * Keeps an image operation, a path source, text, a style and scale factors starting at 1. It runs
 * adyk once both inputs are stored.
 */
#pragma warning disable 108

internal sealed partial class LayerRenderContext
{
    ImageOperationBase operation;
    PathSource source;
    string text;
    ddh style;
    float scaleX = 1;
    float scaleY = 1;

    public LayerRenderContext(ImageOperationBase imageOperation, PathSource pathSource)
    {
        operation = imageOperation;
        source = pathSource;
        adyk();
    }
}

#pragma warning restore 108
