using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The&#160;IfcDocumentInformationRelationship defines a relationship between documents.</para>
    /// </summary>
    /// <remarks>
    /// IFC2x Edition 3<br />
    /// </remarks>
    /// <dependencies>
    /// <para><b>in schema:</b> ExternalReferenceResource ;</para>
    /// </dependencies>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentInformationRelationship2X3 : IfcEntityBase
    {
        #region Constructors

        #endregion

        #region Attributes

        private IfcDocumentInformation2X3 relatingDocument;
        /// <summary>
        /// <para>The document which is the source of relationship.</para>
        /// </summary>
        [EntityAttribute]
        public IfcDocumentInformation2X3 RelatingDocument { get { return this.relatingDocument; } set { this.relatingDocument = value; } }
        private IfcCollection<IfcDocumentInformation2X3> relatedDocuments;
        /// <summary>
        /// <para>The documents that are related by the relationship.</para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDocumentInformation2X3))]
        public IfcCollection<IfcDocumentInformation2X3> RelatedDocuments { get { return this.relatedDocuments; } set { this.relatedDocuments = value; } }
        private IfcLabel2X3 relationshipType;
        /// <summary>
        /// <para>Description of the relationship between documents.</para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 RelationshipType { get { return this.relationshipType; } set { this.relationshipType = value; } }

        #endregion

        #region Methods

        #endregion
    }
    #endregion
}
