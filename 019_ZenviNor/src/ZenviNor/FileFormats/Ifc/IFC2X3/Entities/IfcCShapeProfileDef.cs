using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcCShapeProfileDef
    /// 
    /// NOTE: Sloped edges of the cee are usually handled by fillets or similar other modifications of the geometry of edges.
    /// 
    /// HISTORY New entity in IFC Release 2.x.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCShapeProfileDef : IfcParameterizedProfileDef, zqm, mrx, ccn, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure depth;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure width;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure wallThickness;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure girth;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure internalFilletRadius;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure centreOfGravityInX;

        double zqm.__n6f6e34b19ce899051fe06880()
        {
            return Depth.Value.Value;
        }

        // Depth
        /// <summary>
        /// No description for this property.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure Depth
        {
            get
            {
                return depth;
            }

            set
            {
                depth = value; }
        }

        double zqm.__n1e6361883891bedf1efdb54d()
        {
            return Width.Value.Value;
        }

        // Width
        /// <summary>
        /// No description for this property.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value; }
        }

        double zqm.__n12e10147855b8553a06aab51()
        {
            return WallThickness.Value.Value;
        }

        // WallThickness
        /// <summary>
        /// No description for this property.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure WallThickness
        {
            get
            {
                return wallThickness;
            }

            set
            {
                wallThickness = value; }
        }

        double zqm.__n3aae80c2f340d426f632bde5()
        {
            return Girth.Value.Value;
        }

        // Girth
        /// <summary>
        /// No description for this property.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure Girth
        {
            get
            {
                return girth;
            }

            set
            {
                girth = value; }
        }

        double zqm.__ncb3821113d52499bc119f9b5()
        {
            return ((InternalFilletRadius != null)
                    ? InternalFilletRadius.Value.Value
                    : 0.0);
        }

        // InternalFilletRadius
        /// <summary>
        /// No description for this property.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure InternalFilletRadius
        {
            get
            {
                return internalFilletRadius;
            }

            set
            {
                internalFilletRadius = value; }
        }

        // CentreOfGravityInX
        /// <summary>
        /// No description for this property.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure CentreOfGravityInX
        {
            get
            {
                return centreOfGravityInX;
            }

            set
            {
                centreOfGravityInX = value; }
        }
    }

}
