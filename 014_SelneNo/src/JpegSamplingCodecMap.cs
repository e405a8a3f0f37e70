using System.Collections.Generic;

/// <summary>
/// Maps the scan components to codecs by their sampling factors.
/// </summary>
internal sealed class JpegSamplingCodecMap
{
    /// <summary>
    /// The horizontal scale.
    /// </summary>
    private readonly int _horizontalScale;

    /// <summary>
    /// The codecs by component id.
    /// </summary>
    private readonly Dictionary<int, IJpegCodec> _decodingTables;

    /// <summary>
    /// The vertical scale.
    /// </summary>
    private readonly int _verticalScale;

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegSamplingCodecMap"/> class.
    /// </summary>
    /// <param name="components">The scan components.</param>
    /// <param name="horizontalScale">The scale for each horizontal component.</param>
    /// <param name="verticalScale">The scale for each vertical component.</param>
    public JpegSamplingCodecMap(ComponentInfo[] components, int horizontalScale, int verticalScale)
    {
        this._horizontalScale = horizontalScale;
        this._verticalScale = verticalScale;
        this._decodingTables = new Dictionary<int, IJpegCodec>();

        // Any other ratio throws, for example a component with full horizontal and half vertical
        // sampling. With scales 2x2, 1x1 uses HalfResolutionFilter, 1x2 uses PixelPairAverager and
        // 2x1 throws.
        foreach (var component in components)
        {
            if (component.HorizontalSamplingFactor == this._horizontalScale && component.VerticalSamplingFactor == this._verticalScale)
            {
                // Components with a duplicate id overwrite the earlier entry.
                this._decodingTables[component.Id] = new ShortArrayFilter();
            }
            else if (component.HorizontalSamplingFactor * 2 == this._horizontalScale && component.VerticalSamplingFactor == this._verticalScale)
            {
                this._decodingTables[component.Id] = new PixelPairAverager();
            }
            else if (component.HorizontalSamplingFactor * 2 == this._horizontalScale && component.VerticalSamplingFactor * 2 == this._verticalScale)
            {
                this._decodingTables[component.Id] = new HalfResolutionFilter();
            }
            else
            {
                throw new SelneNo.CoreExceptions.ImageFormats.JpegException(
                    ExceptionMessages.NonSupportedSampling,
                    new System.NotSupportedException($"{ExceptionMessages.NonSupportedSampling} " +
                        $"[H={component.HorizontalSamplingFactor},V={component.VerticalSamplingFactor})]"));
            }
        }
    }

    /// <summary>
    /// Gets the codec for the specified component id.
    /// </summary>
    /// <param name="tableIndex">The component id.</param>
    /// <returns>The codec.</returns>
    public IJpegCodec GetCodec(int tableIndex)
    {
        // An id absent from the scan components throws KeyNotFoundException.
        return this._decodingTables[tableIndex];
    }
}
