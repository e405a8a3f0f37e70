using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAggregates defines whole/part decompositions between objects. The properties on the related and relating objects can be passed to the decomposing objects.
/// USE Definition Hierarchy
/// The most significant use of IfcRelAggregates is for the establishment of the spatial structure hierarchy. The spatial structure hierarchy uses well-known terms such as the project in which an IfcCovering element is contained in an IfcBuildingStorey which is part of an IfcBuilding, etc.
/// The following rules apply to the use of IfcRelAggregates for the spatial structure hierarchy:
/// - An object may be aggregated to no more than one object.
/// - The type of aggregation (defined by the IfcRelAggregates.RelatingObject and its descendants) must be equal on the two relationships which mutually define a direct connection between two objects.
/// NOTE 1    Relationships between two objects at different elevations must always include an object which represents the elevation at which the two objects are connected (e.g. between two buildings at an different elevation there must be an intermediate site which spans all building elevations).
/// EXAMPLE Objects of the IFC object hierarchy, the relating and related objects have specific aggregate definitions.
/// HISTORY  New entity in IFC Release 1.0
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAggregates : IfcRelDecomposes
{
    /// <summary>
    /// RelatingObject
    /// Reference to the object, to which the parts are assigned. The relating object of the aggregation consists of the related objects as its parts.
    /// </summary>
    [LateBoundElement()]
    public IfcObjectDefinition RelatingObject
    {
        get
        {
            return relatingObject;
        }
        set
        {
            relatingObject = value;
        }
    }
    /// <summary>
    /// RelatedObjects
    /// Reference to the objects, which are assigned as aggregate parts, to the object. The relationship is only from types of IfcObjectDefinition. Any inverse relationship at instances is materialized, and results in an IfcRelDecomposes.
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
    private IfcObjectDefinition relatingObject;
    private IfcCollection<IfcObjectDefinition> relatedObjects;
}

}
