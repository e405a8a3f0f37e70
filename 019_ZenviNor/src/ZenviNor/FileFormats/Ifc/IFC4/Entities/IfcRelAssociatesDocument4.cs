using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssociatesDocument4 : IfcRelAssociates4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDocumentSelect4 relatingDocument;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDocumentSelect4 RelatingDocument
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
