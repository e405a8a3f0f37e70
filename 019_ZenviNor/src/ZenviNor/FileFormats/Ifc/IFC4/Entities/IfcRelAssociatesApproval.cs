namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesApproval : IfcRelAssociates
    {
        private IfcApproval relatingApproval;
        
        [IfcAttribute]
        public IfcApproval RelatingApproval
        {
            get
            {
                return this.relatingApproval;
            }
            set
            {
                this.relatingApproval = value;
            }
        }
    }
}
