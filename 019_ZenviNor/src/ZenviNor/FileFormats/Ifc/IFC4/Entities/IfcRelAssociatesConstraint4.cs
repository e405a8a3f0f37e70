using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssociatesConstraint4 : IfcRelAssociates4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 intent;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Intent
    {
        get
        {
            return this.intent;
        }
        set
        {
            this.intent = value;
        }
    }

    private IfcConstraint4 relatingConstraint;

    [EntityAttribute]
    public IfcConstraint4 RelatingConstraint
    {
        get
        {
            return this.relatingConstraint;
        }
        set
        {
            this.relatingConstraint = value;
        }
    }
}
