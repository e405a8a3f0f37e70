using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssociatesApproval associates any number of approvals to the IfcRoot. This part 21 implementation is due to express implementation constraint, because the supertype IfcRelAssociates can not be of non abstract type (as would be needed for the select statement over that specific entity) or select statement can not contain abstract supertypes (in its example as IfcRelAssociates itself is abstract too).
/// HISTORY  New entity added in IFC Release 2x2 Addendum.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssociatesApproval : IfcRelAssociates
{
    /// <summary>
    /// RelatingApproval
    /// Reference to the IfcApproval, which is used in the relating mode. The related object is given by the inherited RelatedObjects attribute.
    /// </summary>
    [LateBoundElement()]
    public IfcApproval RelatingApproval
    {
        get
        {
            return relatingApproval;
        }
        set
        {
            relatingApproval = value;
        }
    }
    private IfcApproval relatingApproval;
}

}
