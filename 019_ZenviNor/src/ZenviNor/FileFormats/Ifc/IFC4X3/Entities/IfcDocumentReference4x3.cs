using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentReference4X3 : IfcExternalReference4X3
    {
        #region Attributes

        private IfcText4X3 description;
        [EntityAttribute]
        public IfcText4X3 Description { get { return this.description; } set { this.description = value; } }
        private IfcDocumentInformation4X3 referencedDocument;
        [EntityAttribute]
        public IfcDocumentInformation4X3 ReferencedDocument { get { return this.referencedDocument; } set { this.referencedDocument = value; } }

        #endregion

        // IfcRelAssociatesDocument:RelatingDocument
        private bool IsDocumentOfAssociation(IfcRelAssociatesDocument4X3 relation)
        {
            return ((relation.RelatingDocument != null) && relation.RelatingDocument.Equals
                (this));
        }
    }
}
