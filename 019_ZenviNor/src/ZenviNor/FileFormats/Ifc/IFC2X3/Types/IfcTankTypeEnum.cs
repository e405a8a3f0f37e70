/*
 * Enumerates four tank kinds, PREFORMED (0) to PRESSUREVESSEL (3), followed by USERDEFINED (4) and
 * NOTDEFINED (5).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcTankTypeEnum
    {
        
        PREFORMED = 0,
        
        SECTIONAL = 1,
        
        EXPANSION = 2,
        
        PRESSUREVESSEL = 3,
        
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
