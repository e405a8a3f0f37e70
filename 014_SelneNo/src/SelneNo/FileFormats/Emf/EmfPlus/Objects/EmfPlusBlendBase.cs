using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies a non-uniform blend for areas between grid points By specifying blend factors and positions.
    /// </summary>
    public abstract class EmfPlusBlendBase : EmfPlusStructureObjectType
    {
        /// <summary>
        /// Gets or sets the blending positions.
        /// </summary>
        public float[] BlendPositions { get; set; }
    }
}
