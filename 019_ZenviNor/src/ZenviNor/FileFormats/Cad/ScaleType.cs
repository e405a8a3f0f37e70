namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Scaling type for CAD drawing.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ScaleType
    {
        /// <summary>
        /// Reduces scale to fit onto a surface. Tries to keep image aspect.
        /// </summary>
        ShrinkToFit = 0,
        /// <summary>
        /// Increases scale to fit onto a surface. Tries to keep image aspect.
        /// </summary>
        GrowToFit = 1,
        /// <summary>
        /// Does not scale image, keeps original image width and height.
        /// </summary>
        None = 2
    }
}
