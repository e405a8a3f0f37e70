namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcEllipseProfileDef4 : IfcParameterizedProfileDef4, IPlacedEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Length of the first semi-axis of the ellipse.
        /// </summary>
        private IfcPositiveLengthMeasure4 semiAxis1;
        double IPlacedEntity.Width()
        {
            return SemiAxis1.Value.Value;
        }
        double IPlacedEntity.Height()
        {
            return SemiAxis2.Value.Value;
        }
        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure4 SemiAxis1
        {
            get
            {
                return semiAxis1;
            }
            set
            {
                semiAxis1 = value;
            }
        }
        /// <summary>
        ///  Length of the second semi-axis of the ellipse.
        /// </summary>
        private IfcPositiveLengthMeasure4 semiAxis2;
        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure4 SemiAxis2
        {
            get
            {
                return semiAxis2;
            }
            set
            {
                semiAxis2 = value;
            }
        }
    }
}
