namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This entity provides for the linkage of document entities, for example, as used for cross-reference.
    /// Definition from IAI: Declaration of a document that is defined as related to other document(s) in a 1-to-n relationship; special use of IfcResourceRelationship for document information (allows ii.
    /// to maintain type IfcDocumentRelation through proper EXPRESS handling.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcDocumentInformationRelationship4 : IfcResourceLevelRelationship4
    {

        /// <summary>
        /// RelatingDocument: The IfcDocumentInformation that is pointing to the documents of the set.
        /// </summary>
        /// <value>
        /// The <see cref="RelatingDocument"/>.
        /// </value>
        [EntityAttribute]
        public IfcDocumentInformation4 RelatingDocument
        {
            get;

            set;
        }
        /// <summary>
        /// RelatedDocuments: The set of IfcDocumentInformations that are pointed to by the pointer document.
        /// </summary>
        /// <value>
        /// The <see cref="RelatedDocuments"/>.
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDocumentInformation4))]
        public IfcCollection<IfcDocumentInformation4> RelatedDocuments
        {
            get;

            set;
        }
        /// <summary>
        /// RelationshipType: The relationship type for this document relation, such as "Previous Revision", or "Replacement".
        /// </summary>
        /// <value>
        /// The <see cref="RelationshipType"/>.
        /// </value>
        [EntityAttribute]
        public IfcLabel4 RelationshipType
        {
            get;

            set;
        }
    } // Class
} // Namespace
