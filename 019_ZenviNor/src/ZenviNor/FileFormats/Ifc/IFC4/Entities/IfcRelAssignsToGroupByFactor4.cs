using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToGroupByFactor4 : IfcRelAssignsToGroup4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure4 factor;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure4 Factor
    {
        get
        {
            return this.factor;
        }
        set
        {
            this.factor = value;
        }
    }
}
