using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssociatesClassification4 : IfcRelAssociates4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationSelect4 relatingClassification;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationSelect4 RelatingClassification
    {
        get
        {
            return this.relatingClassification;
        }
        set
        {
            this.relatingClassification = value;
        }
    }
}
