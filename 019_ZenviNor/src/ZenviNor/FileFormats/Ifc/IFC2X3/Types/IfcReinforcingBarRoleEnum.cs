/*
 * Enumerates seven bar roles, MAIN (0) to RING (6), then USERDEFINED (7) and NOTDEFINED (8). STUD
 * here is 3, a separate value from IfcMemberTypeEnum.STUD, which is 11.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcReinforcingBarRoleEnum
    {
        
        MAIN = 0,
        
        SHEAR = 1,
        
        LIGATURE = 2,
        
        STUD = 3,
        
        PUNCHING = 4,
        
        EDGE = 5,
        
        RING = 6,
        
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
