namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedUnit : IfcEntityBase
    {

        private IfcCollection<IfcDerivedUnitElement> elements = new IfcCollection<IfcDerivedUnitElement>();

        [zkb]
        [yzj(fsyq = typeof(IfcDerivedUnitElement))]
        public IfcCollection<IfcDerivedUnitElement> Elements
        {
            get
            {
                return this.elements;
            }

            set
            {
                elements = value;
            }
        }

        private System.Nullable<IfcDerivedUnitEnum> unitType = default;

        [zkb]
        public System.Nullable<IfcDerivedUnitEnum> UnitType
        {
            get
            {
                return this.unitType;
            }

            set
            {
                unitType = value;
            }
        }

        private IfcLabel userDefinedType = default;

        [zkb]
        public IfcLabel UserDefinedType
        {
            get
            {
                return this.userDefinedType;
            }

            set
            {
                userDefinedType = value;
            }
        }
    }
}
