namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// An IfcCovering  is a construction element that seals the boundary between one element or space and another.Note:Coverings can be internal or external. They can be applied onto the element (for example, external insulation or internal plaster) or free standing (like a ceiling). For coverings that only provide a functional layer (like insulation), the IfcMaterialCoveringinstance is used. Definition from IAI: A piece of material that is physically attached to another construction element for finishing, protection, or embellishment purposes.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCovering : IfcBuiltElement
{
    /// <summary>
    /// Identifies predefined types of a covering from which thetype required may be set.
    /// </summary>
    [zkb]
    public IfcCoveringTypeEnum? PredefinedType { get; set; }

    /// <summary>
    /// Tells whether this covering is listed among the related coverings of the given space relationship.
    /// </summary>
    private bool IsCoveringOf(IfcRelCoversSpaces relation)
    {
        if (relation.RelatedCoverings == null)
        {
            return false;
        }

        return relation.RelatedCoverings.Contains(this);
    }


    /// <summary>
    /// Tells whether this covering is listed among the related coverings of the given element relationship.
    /// </summary>
    private bool IsCoveringOf(IfcRelCoversBldgElements relation)
    {
        if (relation.RelatedCoverings == null)
        {
            return false;
        }

        return relation.RelatedCoverings.Contains(this);
    }

}
