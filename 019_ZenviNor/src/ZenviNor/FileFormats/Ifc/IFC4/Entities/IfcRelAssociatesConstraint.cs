namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesConstraint : IfcRelAssociates
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel intent;
        private IfcConstraint relatingConstraint;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Intent
        {
            get
            {
                return this.intent;
            }
            set
            {
                this.intent = value;
            }
        }
        
        [IfcAttribute]
        public IfcConstraint RelatingConstraint
        {
            get
            {
                return this.relatingConstraint;
            }
            set
            {
                this.relatingConstraint = value;
            }
        }
    }
}
