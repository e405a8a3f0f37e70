namespace SelneNo.ImageMasking.Options
{
    /// <summary>
    /// The decomposition method to be applied to the image; choose between Manual, KMeans,
    /// FuzzyCMeans, Watershed, or GraphCut.
    /// </summary>
    public enum SegmentationMethod
    {
        /// <summary>
        /// Manual <see cref="SelneNo.GraphicsPath" /> is used as mask. Only one result will be
        /// generated.
        /// </summary>
        Manual,

        /// <summary>
        /// Objects are expected; decomposed in KMeans algorithm.
        /// </summary>
        KMeans,

        /// <summary>
        /// FuzzyCMeans algorithm is applied.
        /// </summary>
        FuzzyCMeans,

        /// <summary>
        /// Applies Watershed algorithm.
        /// </summary>
        Watershed,

        /// <summary>
        /// Graph cut algorithm is applied.
        /// </summary>
        GraphCut,
    }
}
