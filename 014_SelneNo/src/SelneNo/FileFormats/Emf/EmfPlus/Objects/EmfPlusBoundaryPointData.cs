using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies a boundary using an array of points.
    /// </summary>
    public sealed class EmfPlusBoundaryPointData : EmfPlusBoundaryBase
    {
        /// <summary>
        /// Gets or sets the boundary point data. 
        /// </summary>
        public PointF[] BoundaryPointData { get; set; }
    }
}
