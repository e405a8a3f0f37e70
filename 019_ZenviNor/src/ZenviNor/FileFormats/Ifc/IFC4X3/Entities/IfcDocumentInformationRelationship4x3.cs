using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentInformationRelationship4X3 : IfcResourceLevelRelationship4X3
    {
        #region Attributes

        private IfcDocumentInformation4X3 relatingDocument;
        [EntityAttribute]
        public IfcDocumentInformation4X3 RelatingDocument { get { return this.relatingDocument; } set { this.relatingDocument = value; } }
        private IfcCollection<IfcDocumentInformation4X3> relatedDocuments;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDocumentInformation4X3))]
        public IfcCollection<IfcDocumentInformation4X3> RelatedDocuments { get { return this.relatedDocuments; } set { this.relatedDocuments = value; } }
        private IfcLabel4X3 relationshipType;
        [EntityAttribute]
        public IfcLabel4X3 RelationshipType { get { return this.relationshipType; } set { this.relationshipType = value; } }

        #endregion
    }
}
