namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssignsToGroup : IfcRelAssigns
    {
        private IfcGroup relatingGroup;
        
        [IfcAttribute]
        public IfcGroup RelatingGroup
        {
            get
            {
                return this.relatingGroup;
            }
            set
            {
                this.relatingGroup = value;
            }
        }
    }
}
