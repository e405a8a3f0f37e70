using ZenviNor;

/// <summary>
/// <see cref="ILayoutWriter"/> based flooder.
/// </summary>
internal sealed class FillOperation : IBoundsAware
{
    private readonly ILayoutWriter layoutWriter;

    private readonly int backgroundColor;


    /// <summary>
    /// Initializes a new instance of the <see cref="FillOperation"/> class.
    /// </summary>
    /// <param name="imageTransformer">The <see cref="ILayoutWriter"/> target.</param>
    /// <param name="backgroundColorArgb">The background color ARGB.</param>
    internal FillOperation(ILayoutWriter imageTransformer, int backgroundColorArgb) 
    {
        layoutWriter = imageTransformer;
        backgroundColor = backgroundColorArgb;
    }

    /// <inheritdoc/>
    public void SetBounds(Rectangle bounds)
    {
        // The array size is Height times Width, so an empty bounds gives an empty array and a
        // zero-area layout.
        var totalPixelCount = bounds.Height * bounds.Width;
        var rawData = new int[totalPixelCount];
        for (int pixelIndex = 0; pixelIndex < totalPixelCount; pixelIndex++)
        {
            rawData[pixelIndex] = backgroundColor;
        }

        // The whole region is written in one call with every pixel set to the background colour.
        layoutWriter.Layout(bounds, rawData);
    }
}
