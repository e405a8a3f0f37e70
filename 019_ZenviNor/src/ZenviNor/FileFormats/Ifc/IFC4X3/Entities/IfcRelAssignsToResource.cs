using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssignsToResource objectifies the relationship that represents the assignment of related objects to objects of kind IfcResource.
/// USE. When IfcRelAssignsToResource used with role RelatingResource for a concrete resource type then the attribute RelatedObjectsType should be set to PRODUCT.
/// EXAMPLE 1 IfcRelAssignsToResource is used to define the assignment between labor, material and equipment elements (as a instance kind of IfcResourceSelect) to the construction tasks (as a instance kind of IfcTask) the element shares.
/// EXAMPLE 2 IfcLabor element works on many tasks IfcTasks that place activities during the special hours.
/// NOTE Setting an assignment is subject to allocation checks: the work schedule for the time of the task needs to be checked, whether multiple assignments are overlapping or additive (see informal clause 'resource workrate allocation' for some informal suggestions of implementation methods)
/// HISTORY  New entity in IFC Release 2x.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToResource : IfcRelAssigns
{
    /// <summary>
    /// RelatingResource
    /// Resource, to which a number of objects are assigned.
    /// NOTE The kind of resource is already known from the RelatingResource attribute value. This attribute has been kept to allow for the presence of None as an enumeration value. The entity type is typically IfcConstructionResource and its supertypes.
    /// </summary>
    [LateBoundElement()]
    public IfcResourceSelect RelatingResource
    {
        get
        {
            return relatingResource;
        }
        set
        {
            relatingResource = value;
        }
    }
    private IfcResourceSelect relatingResource;
}

}
