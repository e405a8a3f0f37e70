using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssignsToControl objectifies the relationship that represents the assignment of related objects to objects of kind IfcControl.
/// NOTE            There are various specific subtypes to IfcRelAssignsToControl, that are only informally defined.
/// HISTORY      New entity in IFC2X4.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToControl : IfcRelAssigns
{
    /// <summary>
    /// RelatingControl
    /// Control, to which a number of objects are assigned.
    /// </summary>
    [LateBoundElement()]
    public IfcControl RelatingControl
    {
        get
        {
            return relatingControl;
        }
        set
        {
            relatingControl = value;
        }
    }
    private IfcControl relatingControl;
}

}
