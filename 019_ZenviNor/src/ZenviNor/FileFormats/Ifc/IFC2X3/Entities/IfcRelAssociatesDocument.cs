namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssociatesDocument defines the association of a document or a document information record to an IFC entity. If, for example, an IfcDocumentReference is associated with an IfcWall, then this wall is considered as explained by the document.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesDocument : IfcRelAssociates
        {
            /// <summary>
            /// Relating document or document reference.
            /// </summary>
            private IfcDocumentSelect relatingDocument;
            [zkb]
            public IfcDocumentSelect RelatingDocument
            {
                get
                {
                    return this.relatingDocument;
                }
                set
                {
                    this.relatingDocument = value;
                }
            }
        }
}
