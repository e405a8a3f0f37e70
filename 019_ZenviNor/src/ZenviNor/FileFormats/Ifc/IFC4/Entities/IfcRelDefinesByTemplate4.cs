namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelDefinesByTemplate4 : IfcRelDefines4
    {
        private IfcCollection<IfcPropertySetDefinition4> mRelatedPropertySets;

        private IfcPropertySetTemplate4 mRelatingTemplate;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPropertySetDefinition4))]
        public IfcCollection<IfcPropertySetDefinition4> RelatedPropertySets
        {
            get
            {
                return this.mRelatedPropertySets;
            }
 
            set
            {
                this.mRelatedPropertySets = value;
            }
        }

        [EntityAttribute]
        public IfcPropertySetTemplate4 RelatingTemplate
        {
            get
            {
                return this.mRelatingTemplate;
            }
 
            set
            {
                this.mRelatingTemplate = value;
            }
        }
    }
}
