namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelDefinesByProperties4 : IfcRelDefines4
    {
        private IfcCollection<IfcObjectDefinition4> mRelatedObjects;

        private IfcPropertySetDefinitionSelect4 mRelatingPropertyDefinition;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcObjectDefinition4))]
        public IfcCollection<IfcObjectDefinition4> RelatedObjects
        {
            get
            {
                return this.mRelatedObjects;
            }
 
            set
            {
                this.mRelatedObjects = value;
            }
        }

        [EntityAttribute]
        public IfcPropertySetDefinitionSelect4 RelatingPropertyDefinition
        {
            get
            {
                return this.mRelatingPropertyDefinition;
            }
 
            set
            {
                this.mRelatingPropertyDefinition = value;
            }
        }
    }
}
