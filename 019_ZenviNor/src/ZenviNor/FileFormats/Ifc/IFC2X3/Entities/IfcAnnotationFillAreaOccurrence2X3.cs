namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcAnnotationFillAreaOccurrence2X3 : IfcAnnotationOccurrence2X3
    {
        
        private IfcPoint2X3 fillStyleTarget;
        
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGlobalOrLocalEnum2X3> globalOrLocal;
        
        [EntityAttribute()]
        public IfcPoint2X3 FillStyleTarget
        {
            get
            {
                return this.fillStyleTarget;
            }
            set
            {
                this.fillStyleTarget = value;
            }
        }
        
        [EntityAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGlobalOrLocalEnum2X3> GlobalOrLocal
        {
            get
            {
                return this.globalOrLocal;
            }
            set
            {
                this.globalOrLocal = value;
            }
        }
    }
}
