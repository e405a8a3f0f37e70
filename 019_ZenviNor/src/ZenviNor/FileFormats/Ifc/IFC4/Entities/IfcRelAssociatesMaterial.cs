namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesMaterial : IfcRelAssociates
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMaterialSelect relatingMaterial;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMaterialSelect RelatingMaterial
        {
            get
            {
                return this.relatingMaterial;
            }
            set
            {
                this.relatingMaterial = value;
            }
        }
    }
}
