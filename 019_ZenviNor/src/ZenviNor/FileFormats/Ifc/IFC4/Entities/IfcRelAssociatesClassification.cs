namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesClassification : IfcRelAssociates
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationSelect relatingClassification;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationSelect RelatingClassification
        {
            get
            {
                return this.relatingClassification;
            }
            set
            {
                this.relatingClassification = value;
            }
        }
    }
}
