using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssignsToGroup defines the assignment of any one kind of groupings, i.e. IfcGroup, which is a root object or any of its subtypes, to any group of objects. This relationship is mutually exclusive with IfcRelNests. IfcRelAssignsToGroup is not used, when the objects all belong to the same spatial structure element.
/// NOTE In the context of the PSDs utilizing this entity, "group" refers either to IfcGroup, IfcSystem, or IfcZone.An IfcRelAssignsToGroup is a generalized relationship for assignment to objects of kind IfcGroup (which may also include IfcSystem).
/// HISTORY  A generalized form of the IfcRelAssignsToGroup was already defined in IFC release 1.0 and 2.x. New entity in IFC Release 2x.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToGroup : IfcRelAssigns
{
    /// <summary>
    /// RelatingGroup
    /// Group, to which a number of objects are assigned.
    /// EXAMPLE: an assignment only valid when kind of RelatingGroup is formally known to be IfcGroup then RelatingGroup INSTANCEOF(IfcGroup) shall be used to formalize that logic.
    /// </summary>
    [LateBoundElement()]
    public IfcGroup RelatingGroup
    {
        get
        {
            return relatingGroup;
        }
        set
        {
            relatingGroup = value;
        }
    }
    private IfcGroup relatingGroup;
}

}
