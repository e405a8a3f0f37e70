namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcRelAssigns : IfcRelationship
    {
        private IfcCollection<IfcObjectDefinition> relatedObjects;
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcObjectTypeEnum> relatedObjectsType;
        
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
        
        [IfcAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcObjectTypeEnum> RelatedObjectsType
        {
            get
            {
                return this.relatedObjectsType;
            }
            set
            {
                this.relatedObjectsType = value;
            }
        }
    }
}
