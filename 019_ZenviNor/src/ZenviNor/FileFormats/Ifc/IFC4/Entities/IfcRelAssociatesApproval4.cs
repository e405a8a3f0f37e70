using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssociatesApproval4 : IfcRelAssociates4
{
    private IfcApproval4 relatingApproval;

    [EntityAttribute]
    public IfcApproval4 RelatingApproval
    {
        get
        {
            return this.relatingApproval;
        }
        set
        {
            this.relatingApproval = value;
        }
    }
}
