using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// TYPE IfcObjectPlacement = ENTITY ABSTRACT SUPERTYPE OF(ONEOF(IfcGridPlacement,IfcLinearPlacement,IfcLocalPlacement));
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcObjectPlacement : IfcEntityBase, IIfcObjectPlacement
{

    /// <summary>Optional Parameter - <para>Species: ENTITY, Cardinality: [0:1:UNKNOWN]</para></summary>
    [IfcData]
    public IfcObjectPlacement PlacementRelTo { get; set; }

    private bool IsPlacementOf(IfcProduct product)
    {
        if ((product.ObjectPlacement != null)) {
            return product.ObjectPlacement.Equals(this);
        }
        else {
            return false;
        }
    }

    private bool IsRelativePlacementOf(IfcObjectPlacement placement)
    {
        if ((placement.PlacementRelTo != null)) {
            return placement.PlacementRelTo.Equals(this);
        }
        else {
            return false;
        }
    }
}

}
