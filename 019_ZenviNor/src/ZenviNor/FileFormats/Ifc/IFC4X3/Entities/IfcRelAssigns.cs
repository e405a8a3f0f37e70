using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// An IfcRelAssigns defines the assignment of one or more objectified relatingobjects to a set of relatedobjects that share the same characteristics. Relationships of type IfcRelAssigns may not be nested as members of IfcGroup.
/// EXAMPLE  Objects of the IFC object hierarchy and their specialization for project controls, resources, products and processes have specific assign relationships.
/// HISTORY  New entity in IFC Release 1.0
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcRelAssigns : IfcRelationship
{
    /// <summary>
    /// RelatedObjects
    /// Reference to the objects to which the assignment is made. Attribute may be empty as a result of sharing the same object definition, so that it is always unique within a project regardless of external attribution. All objects in the list must be of the same type.
    /// </summary>
    [LateBoundElement()]
    [AttrType(ItemType = typeof(IfcObjectDefinition))]
    public IfcCollection<IfcObjectDefinition> RelatedObjects
    {
        get
        {
            return relatedObjects;
        }
        set
        {
            relatedObjects = value;
        }
    }
    /// <summary>
    /// RelatedObjectsType
    /// The enumeration specifies the type of the data collection used for the relating objects. It is used to optimize handling of big sets of objects.
    /// HISTORY:  New attribute in IFC2x2 marked as mandatory.
    /// IFC2x3: In IFC2x3 the IfcRelAssigns.RelatedObjectsType has been changed from mandatory to optional.
    /// </summary>
    [LateBoundElement()]
    public IfcStrippedOptional RelatedObjectsType
    {
        get
        {
            return relatedObjectsType;
        }
        set
        {
            relatedObjectsType = value;
        }
    }
    private IfcCollection<IfcObjectDefinition> relatedObjects;
    private IfcStrippedOptional relatedObjectsType;
}

}
