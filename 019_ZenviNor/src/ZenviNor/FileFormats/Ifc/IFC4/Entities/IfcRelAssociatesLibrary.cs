namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesLibrary : IfcRelAssociates
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLibrarySelect relatingLibrary;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLibrarySelect RelatingLibrary
        {
            get
            {
                return this.relatingLibrary;
            }
            set
            {
                this.relatingLibrary = value;
            }
        }
    }
}
