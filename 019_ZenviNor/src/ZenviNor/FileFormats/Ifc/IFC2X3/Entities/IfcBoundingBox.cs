using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A bounding box is a right rectangular brick, whose sides are parallel to the individual axes of the current Cartesian/trimmed cartesian coordinate system in which it is defined.
    ///
    /// HISTORY New entity in IFC2x Edition 3. 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoundingBox : IfcGeometricRepresentationItem
    {
        private IfcCartesianPoint corner;

        // Corner
        /// <summary>
        /// Cartesian coordinates of the "lower front left" corner of the box (i.e. the corner that has the mininum values with respect to the X, Y, and Z axes).
        /// </summary>		
        [zkb]
        public IfcCartesianPoint Corner
        {
            get
            {
                return corner;
            }

            set
            {
                corner = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure xDim;

        // XDim
        /// <summary>
        /// The dimension of the box in the direction of the local X axis.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure XDim
        {
            get
            {
                return xDim;
            }

            set
            {
                xDim = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure yDim;

        // YDim
        /// <summary>
        /// The dimension of the box in the direction of the local Y axis.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure YDim
        {
            get
            {
                return yDim;
            }

            set
            {
                yDim = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure zDim;

        // ZDim
        /// <summary>
        /// The dimension of the box in the direction of the local Z axis.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure ZDim
        {
            get
            {
                return zDim;
            }

            set
            {
                zDim = value; }
        }
    }

}
