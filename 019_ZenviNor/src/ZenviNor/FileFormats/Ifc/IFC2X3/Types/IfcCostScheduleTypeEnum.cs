namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCostScheduleTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCostScheduleTypeEnum
    {
        BUDGET = 0,
        COSTPLAN = 1,
        ESTIMATE = 2,
        TENDER = 3,
        PRICEDBILLOFQUANTITIES = 4,
        UNPRICEDBILLOFQUANTITIES = 5,
        SCHEDULEOFRATES = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }
}
