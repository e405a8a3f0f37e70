using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The&#160;IfcDocumentInformation defines the meta data for a document file, such as information about the author, the owner or the status of the document content.</para>
    /// </summary>
    /// <remarks>
    /// IFC2x Edition 3<br />
    /// </remarks>
    /// <dependencies>
    /// <para><b>in schema:</b> ExternalReferenceResource ;</para>
    /// </dependencies>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentInformation2X3 : IfcEntityBase
    {
        #region Constructors

        #endregion

        #region Attributes

        private IfcIdentifier2X3 documentId;
        /// <summary>
        /// <para>Identification of the document, which is intended to be uniquely assigned and is the primary key of the document.</para>
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier2X3 DocumentId { get { return this.documentId; } set { this.documentId = value; } }
        private IfcLabel2X3 name;
        /// <summary>
        /// <para>Name of the file (document).</para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name { get { return this.name; } set { this.name = value; } }
        private IfcText2X3 description;
        /// <summary>
        /// <para>Description of the document file.</para>
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Description { get { return this.description; } set { this.description = value; } }
        private IfcCollection<IfcDocumentReference2X3> documentReferences;
        /// <summary>
        /// <para>Internal references to parts of the same document, e.g. section, chapter, figure, table number, etc.</para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDocumentReference2X3))]
        public IfcCollection<IfcDocumentReference2X3> DocumentReferences { get { return this.documentReferences; } set { this.documentReferences = value; } }
        private IfcText2X3 purpose;
        /// <summary>
        /// <para>Purpose of this document as stated by its author. It is really a document's classification according to the nature of the matter being communicated.</para>
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Purpose { get { return this.purpose; } set { this.purpose = value; } }
        private IfcText2X3 intendedUse;
        /// <summary>
        /// <para>Intended use of thisdocument as defined by the document author when this document was created.</para>
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 IntendedUse { get { return this.intendedUse; } set { this.intendedUse = value; } }
        private IfcText2X3 scope;
        /// <summary>
        /// <para>Short description of the scope or area of interest of this document, for example 'HVAC system spaces' or 'external wall construction'.</para>
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Scope { get { return this.scope; } set { this.scope = value; } }
        private IfcLabel2X3 revision;
        /// <summary>
        /// <para>Revision designator of the document file.</para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Revision { get { return this.revision; } set { this.revision = value; } }
        private IfcActorSelect2X3 documentOwner;
        /// <summary>
        /// <para>The actors who own the document, included for access control.</para>
        /// </summary>
        [EntityAttribute]
        public IfcActorSelect2X3 DocumentOwner { get { return this.documentOwner; } set { this.documentOwner = value; } }
        private IfcCollection<Types.IfcActorSelect2X3> editors;
        /// <summary>
        /// <para>List of actors who can modify the document.</para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(Types.IfcActorSelect2X3))]
        public IfcCollection<Types.IfcActorSelect2X3> Editors { get { return this.editors; } set { this.editors = value; } }
        private IfcDateAndTime2X3 creationTime;
        /// <summary>
        /// <para>The date and time when the document was created. It does not include the time of later modifications.</para>
        /// </summary>
        [EntityAttribute]
        public IfcDateAndTime2X3 CreationTime { get { return this.creationTime; } set { this.creationTime = value; } }
        private IfcDateAndTime2X3 lastRevisionTime;
        /// <summary>
        /// <para>The date and time on which the document was last modified.</para>
        /// </summary>
        [EntityAttribute]
        public IfcDateAndTime2X3 LastRevisionTime { get { return this.lastRevisionTime; } set { this.lastRevisionTime = value; } }
        private IfcDocumentElectronicFormat2X3 electronicFormat;
        /// <summary>
        /// <para>If the document represents an electronic file, this provides the format and related information for it.</para>
        /// </summary>
        [EntityAttribute]
        public IfcDocumentElectronicFormat2X3 ElectronicFormat { get { return this.electronicFormat; } set { this.electronicFormat = value; } }
        private IfcCalendarDate2X3 validFrom;
        /// <summary>
        /// <para>The date on which the document becomes valid. Together with the VaildUntil attribute, the period of validity is defined. A document may not be used before this date.</para>
        /// </summary>
        [EntityAttribute]
        public IfcCalendarDate2X3 ValidFrom { get { return this.validFrom; } set { this.validFrom = value; } }
        private IfcCalendarDate2X3 validUntil;
        /// <summary>
        /// <para>The date after which this document is no longer valid. Together with the ValidFrom attribute, the period of validity is defined. A document may not be used after this date.</para>
        /// </summary>
        [EntityAttribute]
        public IfcCalendarDate2X3 ValidUntil { get { return this.validUntil; } set { this.validUntil = value; } }
        private IfcDocumentConfidentialityEnum2X3? confidentiality;
        /// <summary>
        /// <para>Level of confidentiality of this document, for example 'public', 'private', 'personal'.</para>
        /// </summary>
        [EntityAttribute]
        public IfcDocumentConfidentialityEnum2X3? Confidentiality { get { return this.confidentiality; } set { this.confidentiality = value; } }
        private IfcDocumentStatusEnum2X3? status;
        /// <summary>
        /// <para>Current status of this document, for example 'draft', 'final draft', 'final', 'revision'.</para>
        /// </summary>
        [EntityAttribute]
        public IfcDocumentStatusEnum2X3? Status { get { return this.status; } set { this.status = value; } }

        #endregion

        #region Methods

        private bool IsRelatedDocumentOf(IfcDocumentInformationRelationship2X3 relationship)
        {
            return relationship.RelatedDocuments != null && relationship.RelatedDocuments.Contains(this);
        }

        private bool IsRelatingDocumentOf(IfcDocumentInformationRelationship2X3 relationship)
        {
            return !ReferenceEquals(relationship.RelatingDocument, null) && relationship.RelatingDocument.Equals(this);
        }

        #endregion

        #region Inverse Attributes

        #endregion
    }
    #endregion
}
