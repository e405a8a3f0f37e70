namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Lfx2Resources
{
    /// <summary>
    /// Represents the type of the gradient.
    /// </summary>
    public enum GradientType
    {
        /// <summary>
        /// Linear gradient
        /// </summary>
        Linear,

        /// <summary>
        /// Radial gradient
        /// </summary>
        Radial,

        /// <summary>
        /// Angular gradient
        /// </summary>
        Angle,

        /// <summary>
        /// Reflected gradient
        /// </summary>
        Reflected,

        /// <summary>
        /// Diamond gradient
        /// </summary>
        Diamond,

        /// <summary>
        /// Shape burst
        /// </summary>
        ShapeBurst
    }

}
