using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies a non-uniform blend for areas between grid points By specifying blend factors and positions.
    /// </summary>
    public sealed class EmfPlusBlendFactors : EmfPlusBlendBase
    {
        /// <summary>
        /// Gets or sets the blend factors.
        /// </summary>
        public float[] BlendFactors { get; set; }

    }
}
