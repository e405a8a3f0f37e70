namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesDocument : IfcRelAssociates
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDocumentSelect relatingDocument;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDocumentSelect RelatingDocument
        {
            get
            {
                return this.relatingDocument;
            }
            set
            {
                this.relatingDocument = value;
            }
        }
    }
}
