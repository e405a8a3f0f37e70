using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Emf.Dtyp;
using SelneNo.FileFormats.Emf.Dtyp.ColorSpaceStructs;
using SelneNo.FileFormats.Emf.Dtyp.LogicalBrushStyles;
using SelneNo.FileFormats.Emf.Dtyp.Structures;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The EmfModifyWorldTransform structure performs a change to the World Space to Page Space
    /// transform by using the transform held in this record.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq}: {RecordType,en}")]
    public sealed class EmfModifyWorldTransform : EmfTransformRecordType
    {
        /// <summary>
        /// Is a 32-bit unsigned integer that specifies how the transformation data modifies the current 
        /// world transformation. This member MUST be one of the values defined in ModifyWorldTransformMode enumeration. 
        /// </summary>
        private EmfModifyWorldTransformMode iModifyWorldTransformMode;
        /// <summary>
        /// Any value cast to the enum is stored as given; nothing here checks that it is a defined
        /// member.
        /// </summary>
        public EmfModifyWorldTransformMode ModifyWorldTransformMode { get => iModifyWorldTransformMode; set => iModifyWorldTransformMode = value; }
    }

    /// <summary>
    /// The EmfMoveToEx record defines a point by using the current world space to page space transform.
    /// The application sets the defined point as the current position.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq}: {RecordType,en}")]
    public sealed class EmfMoveToEx : EmfRecord
    {
        /// <summary>
        /// Is an <see cref="Point"/> object that defines the position of the new current point (in logical units).
        /// </summary>
        private Point iOffset;
        /// <summary>
        /// Point is a struct, so the getter returns a copy; to change one coordinate, assign a
        /// whole new Point.
        /// </summary>
        public Point Offset { get => iOffset; set => iOffset = value; }
    }

    /// <summary>
    /// Base for records that carry several point lists, one per polygon or line shape.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq}: {RecordType,en}")]
    public abstract class EmfPolyPolyShape : EmfBoundedRecord
    {
        /// <summary>
        /// Is an array of <see cref="Point"/> objects that specifies the points for the polygons to be filled (in logical units). 
        /// </summary>
        private Point[][] iaPoints;
        /// <summary>
        /// Each inner array holds one shape's points, so shapes may differ in length. The setter
        /// keeps the caller's array reference, so later changes to it show here; null is accepted.
        /// </summary>
        public Point[][] APoints { get => iaPoints; set => iaPoints = value; }
    }

    /// <summary>
    /// Base for records that carry a single point list.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq}: {RecordType,en}")]
    public abstract class EmfPolyShape: EmfBoundedRecord
    {
        /// <summary>
        /// Is an array of <see cref="Point"/> objects that specifies the points for the polygons to be filled (in logical units). 
        /// </summary>
        private Point[] iaPoints;
        /// <summary>
        /// The setter keeps the caller's array reference and accepts null or an empty array as
        /// given.
        /// </summary>
        public Point[] APoints { get => iaPoints; set => iaPoints = value; }
    }

    /// <summary>
    /// An <see cref="EmfRectangle"/> object  draws a rectangle by using the current pen 
    /// and fills it by using the current brush. 
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq}: {RecordType,en}")]
    public sealed class EmfRectangle : EmfDrawingRecordType
    {
        /// <summary>
        /// Is a <see cref="Rectangle"/> object that defines the bounding rectangle. 
        /// </summary>
        private Rectangle iBox;
        /// <summary>
        /// Rectangle is a struct; assign a whole new Box, since changing the returned copy leaves
        /// the record unchanged.
        /// </summary>
        public Rectangle Box { get => iBox; set => iBox = value; }
    }
}
