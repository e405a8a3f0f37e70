namespace SelneNo.Dithering
{
    /// <summary>
    /// Dithering methods.
    /// </summary>
    public enum DitheringMethod
    {
        /// <summary>
        /// None, dithering is not applied.
        /// </summary>
        None = 0,

        /// <summary>
        /// Floyd Steinberg dithering method.
        /// </summary>
        FloydSteinbergDithering = 1,
    }
}
