using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies a boundary using a path.
    /// </summary>
    public sealed class EmfPlusBoundaryPathData : EmfPlusBoundaryBase
    {
        /// <summary>
        /// Gets or sets the path data. 
        /// </summary>
        public EmfPlusPath BoundaryPathData { get; set; }
    }
}
