namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.Linq;
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDocumentInformation : IfcExternalInformation
    {
        private IfcIdentifier identification;
        private IfcLabel name;
        private IfcText description;
        private IfcURIReference location;
        private IfcText purpose;
        private IfcText intendedUse;
        private IfcText scope;
        private IfcLabel revision;
        private IfcActorSelect documentOwner;
        private IfcCollection<IfcActorSelect> editors;
        private IfcDateTime creationTime;
        private IfcDateTime lastRevisionTime;
        private IfcIdentifier electronicFormat;
        private IfcDate validFrom;
        private IfcDate validUntil;
        private IfcDocumentConfidentialityEnum? confidentiality;
        private IfcDocumentStatusEnum? status;
        
        [IfcProperty]
        public IfcIdentifier Identification
        {
            get { return identification; }
            set { identification = value; }
        }
        
        [IfcProperty]
        public IfcLabel Name
        {
            get { return name; }
            set { name = value; }
        }
        
        [IfcProperty]
        public IfcText Description
        {
            get { return description; }
            set { description = value; }
        }
        
        [IfcProperty]
        public IfcURIReference Location
        {
            get { return location; }
            set { location = value; }
        }
        
        [IfcProperty]
        public IfcText Purpose
        {
            get { return purpose; }
            set { purpose = value; }
        }
        
        [IfcProperty]
        public IfcText IntendedUse
        {
            get { return intendedUse; }
            set { intendedUse = value; }
        }
        
        [IfcProperty]
        public IfcText Scope
        {
            get { return scope; }
            set { scope = value; }
        }
        
        [IfcProperty]
        public IfcLabel Revision
        {
            get { return revision; }
            set { revision = value; }
        }
        
        [IfcProperty]
        public IfcActorSelect DocumentOwner
        {
            get { return documentOwner; }
            set { documentOwner = value; }
        }
        
        [IfcProperty]
        [IfcCollectionItem(ItemType = typeof(IfcActorSelect))]
        public IfcCollection<IfcActorSelect> Editors
        {
            get { return editors; }
            set { editors = value; }
        }
        
        [IfcProperty]
        public IfcDateTime CreationTime
        {
            get { return creationTime; }
            set { creationTime = value; }
        }
        
        [IfcProperty]
        public IfcDateTime LastRevisionTime
        {
            get { return lastRevisionTime; }
            set { lastRevisionTime = value; }
        }
        
        [IfcProperty]
        public IfcIdentifier ElectronicFormat
        {
            get { return electronicFormat; }
            set { electronicFormat = value; }
        }
        
        [IfcProperty]
        public IfcDate ValidFrom
        {
            get { return validFrom; }
            set { validFrom = value; }
        }
        
        [IfcProperty]
        public IfcDate ValidUntil
        {
            get { return validUntil; }
            set { validUntil = value; }
        }
        
        [IfcProperty]
        public IfcDocumentConfidentialityEnum? Confidentiality
        {
            get { return confidentiality; }
            set { confidentiality = value; }
        }
        
        [IfcProperty]
        public IfcDocumentStatusEnum? Status
        {
            get { return status; }
            set { status = value; }
        }
        
        private Boolean IsAssociatedBy(IfcRelAssociatesDocument relationship)
        {
             return relationship.RelatingDocument != null && relationship.RelatingDocument.Equals(this);
        }
        
        private Boolean IsReferencedBy(IfcDocumentReference reference)
        {
             return reference.ReferencedDocument != null && reference.ReferencedDocument.Equals(this);
        }
        
        private Boolean IsRelatedIn(IfcDocumentInformationRelationship relationship)
        {
             return relationship.RelatedDocuments != null && relationship.RelatedDocuments.Contains(this);
        }
        
        private Boolean IsRelatingIn(IfcDocumentInformationRelationship relationship)
        {
             return relationship.RelatingDocument != null && relationship.RelatingDocument.Equals(this);
        }
    }
}
