namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAggregates : IfcRelDecomposes
    {
        private IfcObjectDefinition relatingObject;
        private IfcCollection<IfcObjectDefinition> relatedObjects;
        
        [IfcAttribute]
        public IfcObjectDefinition RelatingObject
        {
            get
            {
                return this.relatingObject;
            }
            set
            {
                this.relatingObject = value;
            }
        }
        
        [IfcAttribute]
        [FixedValueArrayAttribute(ElementType = typeof(IfcObjectDefinition))]
        public IfcCollection<IfcObjectDefinition> RelatedObjects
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
