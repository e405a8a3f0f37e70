using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssociatesLibrary4 : IfcRelAssociates4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLibrarySelect4 relatingLibrary;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLibrarySelect4 RelatingLibrary
    {
        get
        {
            return this.relatingLibrary;
        }
        set
        {
            this.relatingLibrary = value;
        }
    }
}
