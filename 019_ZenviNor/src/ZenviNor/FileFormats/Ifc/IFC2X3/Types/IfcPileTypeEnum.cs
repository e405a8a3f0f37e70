/*
 * Enumerates three pile kinds, COHESION, FRICTION and SUPPORT (0 to 2), followed by USERDEFINED
 * (3) and NOTDEFINED (4).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPileTypeEnum
    {
        
        COHESION = 0,
        
        FRICTION = 1,
        
        SUPPORT = 2,
        
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
