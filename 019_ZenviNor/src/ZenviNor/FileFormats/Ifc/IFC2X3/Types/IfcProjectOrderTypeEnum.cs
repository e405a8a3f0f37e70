/*
 * Enumerates five order kinds (0 to 4), plus USERDEFINED (5) and NOTDEFINED (6). Matching kinds
 * share the same integers as IfcProjectOrderRecordTypeEnum.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProjectOrderTypeEnum
    {
        
        CHANGEORDER = 0,
        
        MAINTENANCEWORKORDER = 1,
        
        MOVEORDER = 2,
        
        PURCHASEORDER = 3,
        
        WORKORDER = 4,
        
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
