using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssociates defines the relationship with any one kind of values, i.e.IfcResourceLevelRelationship, which is a root object or any of its subtypes, to any group of objects.
/// HISTORY  New entity in IFC Release 2x.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcRelAssociates : IfcRelationship
{
    /// <summary>
    /// RelatedObjects
    /// Reference to the objects, which are associated to external information, e.g. approval, classification, or documentation.
    /// </summary>
    [LateBoundElement()]
    [AttrType(ItemType = typeof(IfcDefinitionSelect))]
    public IfcCollection<IfcDefinitionSelect> RelatedObjects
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
    private IfcCollection<IfcDefinitionSelect> relatedObjects;
}

}
