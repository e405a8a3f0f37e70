namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDocumentReference : IfcExternalReference
    {
        private IfcText description;
        private IfcDocumentInformation referencedDocument;
        
        [IfcProperty]
        public IfcText Description
        {
            get { return description; }
            set { description = value; }
        }
        
        [IfcProperty]
        public IfcDocumentInformation ReferencedDocument
        {
            get { return referencedDocument; }
            set { referencedDocument = value; }
        }
        
        private Boolean IsAssociatedBy(IfcRelAssociatesDocument relationship)
        {
             return relationship.RelatingDocument != null && relationship.RelatingDocument.Equals(this);
        }
    }
}
