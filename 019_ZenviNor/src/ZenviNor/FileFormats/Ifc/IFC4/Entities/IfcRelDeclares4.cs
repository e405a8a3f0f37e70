namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelDeclares4 : IfcRelationship4
    {
        private IfcContext4 mRelatingContext;

        private IfcCollection<IfcDefinitionSelect4> mRelatedDefinitions;

        [EntityAttribute]
        public IfcContext4 RelatingContext
        {
            get
            {
                return this.mRelatingContext;
            }
 
            set
            {
                this.mRelatingContext = value;
            }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDefinitionSelect4))]
        public IfcCollection<IfcDefinitionSelect4> RelatedDefinitions
        {
            get
            {
                return this.mRelatedDefinitions;
            }
 
            set
            {
                this.mRelatedDefinitions = value;
            }
        }
    }
}
