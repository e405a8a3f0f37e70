namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssignsToProduct : IfcRelAssigns
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProductSelect relatingProduct;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProductSelect RelatingProduct
        {
            get
            {
                return this.relatingProduct;
            }
            set
            {
                this.relatingProduct = value;
            }
        }
    }
}
