using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAdheresToElement objectifies the relationship between surface features and elements. A surface feature can adhere only to one element.
/// NOTE          Through inheritance relation with IfcRelDecomposes, the naming convention has been changed. The relation is now from IfcElement to IfcSurfaceFeature, where IfcElement plays the role of RelatingElement and IfcSurfaceFeature plays the role of RelatedSurfaceFeatures.
/// HISTORY      Replaces the IfcRelAdheresToElement present in IFC2X3 model.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAdheresToElement : IfcRelDecomposes
{
    /// <summary>
    /// RelatingElement
    /// The element the surface features adhere to.
    /// </summary>
    [LateBoundElement()]
    public IfcElement RelatingElement
    {
        get
        {
            return relatingElement;
        }
        set
        {
            relatingElement = value;
        }
    }
    /// <summary>
    /// RelatedSurfaceFeatures
    /// The surface features that adhere to the element. Note, that all surface features must relate to the same element.
    /// </summary>
    [LateBoundElement()]
    [AttrType(ItemType = typeof(IfcSurfaceFeature))]
    public IfcCollection<IfcSurfaceFeature> RelatedSurfaceFeatures
    {
        get
        {
            return relatedSurfaceFeatures;
        }
        set
        {
            relatedSurfaceFeatures = value;
        }
    }
    private IfcElement relatingElement;
    private IfcCollection<IfcSurfaceFeature> relatedSurfaceFeatures;
}

}
