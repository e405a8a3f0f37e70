using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToResource4 : IfcRelAssigns4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceSelect4 relatingResource;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceSelect4 RelatingResource
    {
        get
        {
            return this.relatingResource;
        }
        set
        {
            this.relatingResource = value;
        }
    }
}
