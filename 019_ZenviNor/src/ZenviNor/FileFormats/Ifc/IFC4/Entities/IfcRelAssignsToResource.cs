namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssignsToResource : IfcRelAssigns
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceSelect relatingResource;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceSelect RelatingResource
        {
            get
            {
                return this.relatingResource;
            }
            set
            {
                this.relatingResource = value;
            }
        }
    }
}
