namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssignsToActor4 : IfcRelAssigns4
{
    private IfcActor4 relatingActor;

    [EntityAttribute]
    public IfcActor4 RelatingActor
    {
        get
        {
            return this.relatingActor;
        }
        set
        {
            this.relatingActor = value;
        }
    }

    private IfcActorRole4 actingRole;

    [EntityAttribute]
    public IfcActorRole4 ActingRole
    {
        get
        {
            return this.actingRole;
        }
        set
        {
            this.actingRole = value;
        }
    }
}
