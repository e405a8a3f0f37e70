namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToGroup4 : IfcRelAssigns4
{
    private IfcGroup4 relatingGroup;

    [EntityAttribute]
    public IfcGroup4 RelatingGroup
    {
        get
        {
            return this.relatingGroup;
        }
        set
        {
            this.relatingGroup = value;
        }
    }
}
