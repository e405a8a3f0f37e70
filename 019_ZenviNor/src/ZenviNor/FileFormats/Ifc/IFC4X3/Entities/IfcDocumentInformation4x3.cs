using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentInformation4X3 : IfcExternalInformation4X3
    {
        #region Attributes

        private IfcIdentifier4X3 identification;
        [EntityAttribute]
        public IfcIdentifier4X3 Identification { get { return this.identification; } set { this.identification = value; } }
        private IfcLabel4X3 name;
        [EntityAttribute]
        public IfcLabel4X3 Name { get { return this.name; } set { this.name = value; } }
        private IfcText4X3 description;
        [EntityAttribute]
        public IfcText4X3 Description { get { return this.description; } set { this.description = value; } }
        private IfcURIReference4X3 location;
        [EntityAttribute]
        public IfcURIReference4X3 Location { get { return this.location; } set { this.location = value; } }
        private IfcText4X3 purpose;
        [EntityAttribute]
        public IfcText4X3 Purpose { get { return this.purpose; } set { this.purpose = value; } }
        private IfcText4X3 intendedUse;
        [EntityAttribute]
        public IfcText4X3 IntendedUse { get { return this.intendedUse; } set { this.intendedUse = value; } }
        private IfcText4X3 scope;
        [EntityAttribute]
        public IfcText4X3 Scope { get { return this.scope; } set { this.scope = value; } }
        private IfcLabel4X3 revision;
        [EntityAttribute]
        public IfcLabel4X3 Revision { get { return this.revision; } set { this.revision = value; } }
        private IfcActorSelect4X3 documentOwner;
        [EntityAttribute]
        public IfcActorSelect4X3 DocumentOwner { get { return this.documentOwner; } set { this.documentOwner = value; } }
        private IfcCollection<IfcActorSelect4X3> editors;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorSelect4X3))]
        public IfcCollection<IfcActorSelect4X3> Editors { get { return this.editors; } set { this.editors = value; } }
        private IfcDateTime4X3 creationTime;
        [EntityAttribute]
        public IfcDateTime4X3 CreationTime { get { return this.creationTime; } set { this.creationTime = value; } }
        private IfcDateTime4X3 lastRevisionTime;
        [EntityAttribute]
        public IfcDateTime4X3 LastRevisionTime { get { return this.lastRevisionTime; } set { this.lastRevisionTime = value; } }
        private IfcIdentifier4X3 electronicFormat;
        [EntityAttribute]
        public IfcIdentifier4X3 ElectronicFormat { get { return this.electronicFormat; } set { this.electronicFormat = value; } }
        private IfcDate4X3 validFrom;
        [EntityAttribute]
        public IfcDate4X3 ValidFrom { get { return this.validFrom; } set { this.validFrom = value; } }
        private IfcDate4X3 validUntil;
        [EntityAttribute]
        public IfcDate4X3 ValidUntil { get { return this.validUntil; } set { this.validUntil = value; } }
        private IfcDocumentConfidentialityEnum4X3? confidentiality;
        [EntityAttribute]
        public IfcDocumentConfidentialityEnum4X3? Confidentiality { get { return this.confidentiality; } set { this.confidentiality = value; } }
        private IfcDocumentStatusEnum4X3? status;
        [EntityAttribute]
        public IfcDocumentStatusEnum4X3? Status { get { return this.status; } set { this.status = value; } }

        #endregion

        // IfcRelAssociatesDocument:RelatingDocument
        private bool IsDocumentOfAssociation(IfcRelAssociatesDocument4X3 relation)
        {
            return ((relation.RelatingDocument != null) && relation.RelatingDocument.Equals
                (this));
        }

        // IfcDocumentReference:ReferencedDocument
        private bool IsDocumentOfReference(IfcDocumentReference4X3 reference)
        {
            return ((reference.ReferencedDocument != null) && reference.ReferencedDocument.Equals
                (this));
        }

        // IfcDocumentInformationRelationship:RelatedDocuments
        private bool IsRelatedDocumentOfRelationship(IfcDocumentInformationRelationship4X3 relation)
        {
            return ((relation.RelatedDocuments != null) && relation.RelatedDocuments.Contains
                (this));
        }

        // IfcDocumentInformationRelationship:RelatingDocument
        private bool IsRelatingDocumentOfRelationship(IfcDocumentInformationRelationship4X3 relation)
        {
            return ((relation.RelatingDocument != null) && relation.RelatingDocument.Equals
                (this));
        }
    }
}
