namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcEllipse4 : IfcConic4, IParametricEntity, IRangeSpan, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// semi axis 1
        /// </summary>
        private IfcPositiveLengthMeasure4 semiAxis1;
        double IParametricEntity.GetStartParam()
        {
            return SemiAxis1.Value.Value;
        }
        double IParametricEntity.GetEndParam()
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
        /// semi-axis in a direction perpendicular to the first.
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
