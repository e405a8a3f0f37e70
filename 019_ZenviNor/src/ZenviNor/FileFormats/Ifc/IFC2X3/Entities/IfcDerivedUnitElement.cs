namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedUnitElement : IfcEntityBase
    {

        private IfcNamedUnit unit = default;

        [zkb]
        public IfcNamedUnit Unit
        {
            get
            {
                return this.unit;
            }

            set
            {
                unit = value;
            }
        }

        private long exponent = default;

        [zkb]
        public long Exponent
        {
            get
            {
                return this.exponent;
            }

            set
            {
                exponent = value;
            }
        }
    }
}
