using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToProduct4 : IfcRelAssigns4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProductSelect4 relatingProduct;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProductSelect4 RelatingProduct
    {
        get
        {
            return this.relatingProduct;
        }
        set
        {
            this.relatingProduct = value;
        }
    }
}
