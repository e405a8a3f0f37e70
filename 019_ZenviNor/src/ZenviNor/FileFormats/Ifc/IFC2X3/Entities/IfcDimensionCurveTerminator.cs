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
    public class IfcDimensionCurveTerminator : IfcTerminatorSymbol
    {

        private System.Nullable<IfcDimensionExtentUsage> role = default;

        [zkb]
        public System.Nullable<IfcDimensionExtentUsage> Role
        {
            get
            {
                return this.role;
            }

            set
            {
                role = value;
            }
        }
    }
}
