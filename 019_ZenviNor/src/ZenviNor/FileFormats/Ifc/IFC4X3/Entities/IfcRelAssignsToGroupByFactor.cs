using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// An IfcRelAssignsToGroupByFactor defines the assignment of any one kind of groupings, i.e. IfcGroup, which is a root object or any of its subtypes, to any group of objects on the basis of a group factor. Assignment represents a multiplication factor applied between the group and its members.
/// HISTORY  New entity in IFC2x3.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToGroupByFactor : IfcRelAssignsToGroup
{
    /// <summary>
    /// Factor
    /// Value indicating the multiplication factor applied between the group and its members.
    /// </summary>
    [LateBoundElement()]
    public IfcRatioMeasure Factor
    {
        get
        {
            return factor;
        }
        set
        {
            factor = value;
        }
    }
    private IfcRatioMeasure factor;
}

}
