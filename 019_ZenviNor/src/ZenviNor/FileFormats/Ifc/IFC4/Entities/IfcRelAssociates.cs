namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcRelAssociates : IfcRelationship
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect> relatedObjects;
        
        [IfcAttribute]
        [FixedValueArrayAttribute(ElementType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect> RelatedObjects
        {
            get
            {
                return this.relatedObjects;
            }
            set
            {
                this.relatedObjects = value;
            }
        }
    }
}
