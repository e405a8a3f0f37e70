namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssignsToControl : IfcRelAssigns
    {
        private IfcControl relatingControl;
        
        [IfcAttribute]
        public IfcControl RelatingControl
        {
            get
            {
                return this.relatingControl;
            }
            set
            {
                this.relatingControl = value;
            }
        }
    }
}
