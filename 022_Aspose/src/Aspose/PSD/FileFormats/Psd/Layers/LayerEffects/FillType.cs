namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    /// <summary>
    /// Represents the fill type.
    /// </summary>
    public enum FillType
    {
        /// <summary>
        /// Fill with the color
        /// </summary>
        Color,

        /// <summary>
        /// Fill with the gradient
        /// </summary>
        Gradient,

        /// <summary>
        /// Fill with the pattern
        /// </summary>
        Pattern
    }
}
