namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTransformer4 : IfcEnergyConversionDevice4
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransformerTypeEnum4> predefinedType;
        
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransformerTypeEnum4> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
