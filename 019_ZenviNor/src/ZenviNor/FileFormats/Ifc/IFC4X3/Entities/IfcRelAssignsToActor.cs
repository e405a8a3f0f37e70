using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssignsToActor objectifies the association of actors to an instance of actor role.
/// EXAMPLE     This example describes how the relationship IfcRelAssignsToActor between a person and the role engineering company can be established.
/// The person is defined as an instance of IfcPerson and the engineering company as an instance of IfcOrganization. For both entities a use instance of the supertype IfcActor is required. The supertype IfcActor is used in the attribute TheActor.
/// NOTE        The IfcActorRole can refer to any other object of type IfcObjectDefinition as well.
/// HISTORY  New entity in IFC Release 1.0.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToActor : IfcRelAssigns
{
    /// <summary>
    /// RelatingActor
    /// Actor, to which an actor role is assigned. The assignment may hold for a specific object.
    /// </summary>
    [LateBoundElement()]
    public IfcActor RelatingActor
    {
        get
        {
            return relatingActor;
        }
        set
        {
            relatingActor = value;
        }
    }
    /// <summary>
    /// ActingRole
    /// Actor role, which is related to an actor. The role may be given specifically with the name as an attribute of IfcActorRole.
    /// </summary>
    [LateBoundElement()]
    public IfcActorRole ActingRole
    {
        get
        {
            return actingRole;
        }
        set
        {
            actingRole = value;
        }
    }
    private IfcActor relatingActor;
    private IfcActorRole actingRole;
}

}
