namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedProfileDef : IfcProfileDef, uxp, ccn, IIfcEntity, IDrawingEntity
    {

        private IfcProfileDef parentProfile = default;

        ccn uxp.__n4e78de697fba022a6701205e()
        {
            return this.ParentProfile;
        }

        [zkb]
        public IfcProfileDef ParentProfile
        {
            get
            {
                return this.parentProfile;
            }

            set
            {
                parentProfile = value;
            }
        }

        private IfcCartesianTransformationOperator2D transformOperator = default;

        vcf uxp.__n6f2d5ef3a9ca87b6b3d121b2()
        {
            return this.Operator;
        }

        [zkb]
        public IfcCartesianTransformationOperator2D Operator
        {
            get
            {
                return this.transformOperator;
            }

            set
            {
                transformOperator = value;
            }
        }

        private IfcLabel label = default;

        [zkb]
        public IfcLabel Label
        {
            get
            {
                return this.label;
            }

            set
            {
                label = value;
            }
        }
    }
}
