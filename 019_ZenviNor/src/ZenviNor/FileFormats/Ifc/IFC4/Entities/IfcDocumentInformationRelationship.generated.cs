namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDocumentInformationRelationship : IfcResourceLevelRelationship
    {
        private IfcDocumentInformation relatingDocument;
        private IfcCollection<IfcDocumentInformation> relatedDocuments;
        private IfcLabel relationshipType;
        
        [IfcProperty]
        public IfcDocumentInformation RelatingDocument
        {
            get { return relatingDocument; }
            set { relatingDocument = value; }
        }
        
        [IfcProperty]
        [IfcCollectionItem(ItemType = typeof(IfcDocumentInformation))]
        public IfcCollection<IfcDocumentInformation> RelatedDocuments
        {
            get { return relatedDocuments; }
            set { relatedDocuments = value; }
        }
        
        [IfcProperty]
        public IfcLabel RelationshipType
        {
            get { return relationshipType; }
            set { relationshipType = value; }
        }
    }
}
