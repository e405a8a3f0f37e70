namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This entity provides for values that support references to documents for which no information is provided about how the document
    /// is organized or stored, as the case of external documents.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcDocumentReference4 : IfcExternalReference4
    {

        /// <summary>
        /// Description of document reference.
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
        /// ReferencedDocument: A reference to the complete document.
        /// </summary>
        /// <value>
        /// The <see cref="ReferencedDocument"/>.
        /// </value>
        [EntityAttribute]
        public IfcDocumentInformation4 ReferencedDocument
        {
            get;

            set;
        }

        private bool AssociatedDocument(IfcRelAssociatesDocument4 relation)
        {
            if (relation.RelatingDocument == null)
                return false;

            return relation.RelatingDocument.Equals(this);
        }
    } // Class
} // Namespace
