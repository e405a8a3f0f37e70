/*
 * Enumerates five order record kinds, CHANGE (0) to WORK (4), then USERDEFINED (5) and NOTDEFINED
 * (6). Each kind has the same integer as its counterpart in IfcProjectOrderTypeEnum.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProjectOrderRecordTypeEnum
    {
        
        CHANGE = 0,
        
        MAINTENANCE = 1,
        
        MOVE = 2,
        
        PURCHASE = 3,
        
        WORK = 4,
        
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
