using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies an image effect that makes an object appear unfocused.
    /// </summary>
    public sealed class EmfPlusBlurEffect : EmfPlusImageEffectsObjectType
    {
        /// <summary>
        /// Gets or sets blur radius.
        /// </summary>
        public float BlurRadius { get; set; }

        /// <summary>
        /// Gets or sets value. if expandEdge is true, the size of the blurred image is larger than the size of the input
        ///image. This larger size is the same as if you passed the blurred image through the ExpandEdgeOp
        ///operation with the expandEdgeSize parameter set to round (blurRadius * 2).
        ///Otherwise, the size of the blurred image is the same size as the input image.
        /// </summary>
        public bool ExpandEdge { get; set; }
    }
}
