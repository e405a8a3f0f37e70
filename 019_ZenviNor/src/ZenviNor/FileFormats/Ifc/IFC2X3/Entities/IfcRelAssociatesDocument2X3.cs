using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesDocument2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDocumentSelect2X3 relatingDocument;
        /// <summary>
        /// Returns RelatingDocument
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDocumentSelect2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDocumentSelect2X3 RelatingDocument
        {
            get
            {
                return relatingDocument; 
            }
            set
            {
                relatingDocument = value; 
            }
        }
    }
    /* IfcRelAssociatesDocument */
}
