using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcRelAssignsToProcess objectifies the relationship that represents the assignment of process related objects such as control and product objects to process objects. This relationship may be used within both, the process enactment model and the process configuration model.
/// NOTE Only one attribute of the RelatedObjects may occur.
/// HISTORY    New entity in IFC Release 2.0
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelAssignsToProcess : IfcRelAssigns
{
    /// <summary>
    /// RelatingProcess
    /// Process to which a number of objects are related, i.e. the processes used to perform the assignment.
    /// </summary>
    [LateBoundElement()]
    public IfcProcessSelect RelatingProcess
    {
        get
        {
            return relatingProcess;
        }
        set
        {
            relatingProcess = value;
        }
    }
    /// <summary>
    /// QuantityInProcess
    /// The quantity is an absolute amount related to the process. Depending on the type of process is the meaning of the quantity.
    /// EXAMPLE In a process of payment, the quantity would be the amount of money.
    /// </summary>
    [LateBoundElement()]
    public IfcMeasureWithUnit QuantityInProcess
    {
        get
        {
            return quantityInProcess;
        }
        set
        {
            quantityInProcess = value;
        }
    }
    private IfcProcessSelect relatingProcess;
    private IfcMeasureWithUnit quantityInProcess;
}

}
