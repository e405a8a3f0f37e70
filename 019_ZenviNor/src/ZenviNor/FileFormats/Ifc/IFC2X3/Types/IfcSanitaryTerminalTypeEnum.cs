/*
 * Enumerates ten sanitary terminal kinds, BATH (0) to WCSEAT (9), followed by USERDEFINED (10) and
 * NOTDEFINED (11). Because BATH is 0, an unset field of this type holds BATH.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSanitaryTerminalTypeEnum
    {
        
        BATH = 0,
        
        BIDET = 1,
        
        CISTERN = 2,
        
        SHOWER = 3,
        
        SINK = 4,
        
        SANITARYFOUNTAIN = 5,
        
        TOILETPAN = 6,
        
        URINAL = 7,
        
        WASHHANDBASIN = 8,
        
        WCSEAT = 9,
        
        USERDEFINED = 10,
        
        NOTDEFINED = 11,
    }

}
