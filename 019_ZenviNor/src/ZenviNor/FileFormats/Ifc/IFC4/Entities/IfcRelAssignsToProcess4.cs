using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToProcess4 : IfcRelAssigns4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProcessSelect4 relatingProcess;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProcessSelect4 RelatingProcess
    {
        get
        {
            return this.relatingProcess;
        }
        set
        {
            this.relatingProcess = value;
        }
    }

    private IfcMeasureWithUnit4 quantityInProcess;

    [EntityAttribute]
    public IfcMeasureWithUnit4 QuantityInProcess
    {
        get
        {
            return this.quantityInProcess;
        }
        set
        {
            this.quantityInProcess = value;
        }
    }
}
