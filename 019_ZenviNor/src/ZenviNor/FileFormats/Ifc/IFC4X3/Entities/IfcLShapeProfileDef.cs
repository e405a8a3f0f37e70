using System.CodeDom.Compiler;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLShapeProfileDef : IfcParameterizedProfileDef, ILShapeProfileDimensions, IParameterizedProfile, IProfileEntity, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure depth;

        private IfcPositiveLengthMeasure width;

        private IfcPositiveLengthMeasure thickness;

        private IfcNonNegativeLengthMeasure filletRadius;

        private IfcNonNegativeLengthMeasure edgeRadius;

        private IfcPlaneAngleMeasure legSlope;

        double ILShapeProfileDimensions.GetDepth()
        {
            return this.Depth.Value.Value;
        }

        double ILShapeProfileDimensions.GetWidth()
        {
            if (Width != null)
                return this.Width.Value.Value;
            return this.Depth.Value.Value;
        }

        double ILShapeProfileDimensions.GetEdgeRadius()
        {
            if (EdgeRadius != null)
                return this.EdgeRadius.Value.Value;
            return 0.0d;
        }

        double ILShapeProfileDimensions.GetFilletRadius()
        {
            if (FilletRadius != null)
                return this.FilletRadius.Value.Value;
            return 0.0d;
        }

        double ILShapeProfileDimensions.GetThickness()
        {
            return this.Thickness.Value.Value;
        }
        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure Depth
        {
            get
            {
                return this.depth;
            }

            set
            {
                this.depth = value;
            }
        }

        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
            }
        }

        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure Thickness
        {
            get
            {
                return this.thickness;
            }

            set
            {
                this.thickness = value;
            }
        }

        [EntityAttributeAttribute]
        public IfcNonNegativeLengthMeasure FilletRadius
        {
            get
            {
                return this.filletRadius;
            }

            set
            {
                this.filletRadius = value;
            }
        }

        [EntityAttributeAttribute]
        public IfcNonNegativeLengthMeasure EdgeRadius
        {
            get
            {
                return this.edgeRadius;
            }

            set
            {
                this.edgeRadius = value;
            }
        }

        [EntityAttributeAttribute]
        public IfcPlaneAngleMeasure LegSlope
        {
            get
            {
                return this.legSlope;
            }

            set
            {
                this.legSlope = value;
            }
        }
    }
}
