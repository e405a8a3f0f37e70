namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToControl4 : IfcRelAssigns4
{
    private IfcControl4 relatingControl;

    [EntityAttribute]
    public IfcControl4 RelatingControl
    {
        get
        {
            return this.relatingControl;
        }
        set
        {
            this.relatingControl = value;
        }
    }
}
