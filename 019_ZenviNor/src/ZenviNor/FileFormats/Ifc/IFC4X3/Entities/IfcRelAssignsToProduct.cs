using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssignsToProduct objectifies the relationship that represents the assignment of related objects to objects of kind IfcProductRepresentationSelect. Its most prominent use is in assigning the structural analysis model to a product.
/// HISTORY  New entity in IFC Release 1.5
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToProduct : IfcRelAssigns
{
    /// <summary>
    /// RelatingProduct
    /// Product, to which a number of objects are assigned.
    /// </summary>
    [LateBoundElement()]
    public IfcProductSelect RelatingProduct
    {
        get
        {
            return relatingProduct;
        }
        set
        {
            relatingProduct = value;
        }
    }
    private IfcProductSelect relatingProduct;
}

}
