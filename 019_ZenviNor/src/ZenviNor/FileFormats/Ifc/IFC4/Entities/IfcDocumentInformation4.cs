namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This entity provides for information about the source, author, owner, editor and other related resource information that is used within an
    /// electronic document or
    /// a collection of electronic documents.
    /// Definition from IAI: Common identification and functional attribution of one of the documents that
    /// are maintained by a document repository (or document management] system.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcDocumentInformation4 : IfcExternalInformation4
    {

        /// <summary>
        /// Identification: Data field allowing a document to be identified within a particular business context.
        /// </summary>
        /// <value>
        /// The <see cref="Identification"/>.
        /// </value>
        [EntityAttribute]
        public IfcIdentifier4 Identification
        {
            get;

            set;
        }
        /// <summary>
        /// Name: Word, or group of words, by which the document is known.
        /// </summary>
        /// <value>
        /// The <see cref="Name"/>.
        /// </value>
        [EntityAttribute]
        public IfcLabel4 Name
        {
            get;

            set;
        }
        /// <summary>
        /// Description: Description of document.
        /// </summary>
        /// <value>
        /// The <see cref="Description"/>.
        /// </value>
        [EntityAttribute]
        public IfcText4 Description
        {
            get;

            set;
        }
        /// <summary>
        /// Location: External location where the document is stored. This is expressed as a URI.
        /// </summary>
        /// <value>
        /// The <see cref="Location"/>.
        /// </value>
        [EntityAttribute]
        public IfcURIReference4 Location
        {
            get;

            set;
        }
        /// <summary>
        /// Purpose: Purpose for which document is required, such as "For Fabrication", should be "As Built".
        /// </summary>
        /// <value>
        /// The <see cref="Purpose"/>.
        /// </value>
        [EntityAttribute]
        public IfcText4 Purpose
        {
            get;

            set;
        }
        /// <summary>
        /// IntendedUse: Intended Use, such as Concept Stage, Tender Issue.
        /// </summary>
        /// <value>
        /// The <see cref="IntendedUse"/>.
        /// </value>
        [EntityAttribute]
        public IfcText4 IntendedUse
        {
            get;

            set;
        }
        /// <summary>
        /// Scope: Scope of document, such as construction.
        /// </summary>
        /// <value>
        /// The <see cref="Scope"/>.
        /// </value>
        [EntityAttribute]
        public IfcText4 Scope
        {
            get;

            set;
        }
        /// <summary>
        /// Revision: Revision code for this document.
        /// </summary>
        /// <value>
        /// The <see cref="Revision"/>.
        /// </value>
        [EntityAttribute]
        public IfcLabel4 Revision
        {
            get;

            set;
        }
        /// <summary>
        /// DocumentOwner: Person or Organization that has Ownership of this Document.
        /// </summary>
        /// <value>
        /// The <see cref="DocumentOwner"/>.
        /// </value>
        [EntityAttribute]
        public IfcActorSelect4 DocumentOwner
        {
            get;

            set;
        }
        /// <summary>
        /// Editors: Person or Organization that has Edit Ownership of this Document.
        /// </summary>
        /// <value>
        /// The <see cref="Editors"/>.
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorSelect4))]
        public IfcCollection<IfcActorSelect4> Editors
        {
            get;

            set;
        }
        /// <summary>
        /// CreationTime: Time and Date that this Document was created.
        /// </summary>
        /// <value>
        /// The <see cref="CreationTime"/>.
        /// </value>
        [EntityAttribute]
        public IfcDateTime4 CreationTime
        {
            get;

            set;
        }
        /// <summary>
        /// LastRevisionTime: Last Time and Date that this Document was updated.
        /// </summary>
        /// <value>
        /// The <see cref="LastRevisionTime"/>.
        /// </value>
        [EntityAttribute]
        public IfcDateTime4 LastRevisionTime
        {
            get;

            set;
        }
        /// <summary>
        /// ElectronicFormat: MIME type to identify the electronic file format.
        /// </summary>
        /// <value>
        /// The <see cref="ElectronicFormat"/>.
        /// </value>
        [EntityAttribute]
        public IfcIdentifier4 ElectronicFormat
        {
            get;

            set;
        }
        /// <summary>
        /// ValidFrom: Date that this document is valid from.
        /// </summary>
        /// <value>
        /// The <see cref="ValidFrom"/>.
        /// </value>
        [EntityAttribute]
        public IfcDate4 ValidFrom
        {
            get;

            set;
        }
        /// <summary>
        /// ValidUntil: Date that this document is valid until.
        /// </summary>
        /// <value>
        /// The <see cref="ValidUntil"/>.
        /// </value>
        [EntityAttribute]
        public IfcDate4 ValidUntil
        {
            get;

            set;
        }
        /// <summary>
        /// Confidentiality: Security level of this Document, such as 'PUBLIC', 'RESTRICTED', 'CONFIDENTIAL', or 'PERSONAL'.
        /// </summary>
        /// <value>
        /// The <see cref="Confidentiality"/>.
        /// </value>
        [EntityAttribute]
        public IfcDocumentConfidentialityEnum4? Confidentiality
        {
            get;

            set;
        }
        /// <summary>
        /// Status: Legal Status of this Document, such as "Line Manager Approved", "Reference document only", and "Document has never been formally issued".
        /// </summary>
        /// <value>
        /// The <see cref="Status"/>.
        /// </value>
        [EntityAttribute]
        public IfcDocumentStatusEnum4? Status
        {
            get;

            set;
        }

        private bool AssociatesDocument(IfcRelAssociatesDocument4 relation)
        {
            if (relation.RelatingDocument == null)
                return false;

            return relation.RelatingDocument.Equals(this);
        }

        private bool HasDocumentReferences(IfcDocumentReference4 documentReference)
        {
            if (documentReference.ReferencedDocument == null)
                return false;

            return documentReference.ReferencedDocument.Equals(this);
        }

        private bool IsPointedTo(IfcDocumentInformationRelationship4 documentRelationship)
        {
            if (documentRelationship.RelatedDocuments == null)
                return false;

            return documentRelationship.RelatedDocuments.Contains(this);
        }

        private bool IsPointer(IfcDocumentInformationRelationship4 documentRelationship)
        {
            if (documentRelationship.RelatingDocument == null)
                return false;

            return documentRelationship.RelatingDocument.Equals(this);
        }
    } // Class

} // Namespace
