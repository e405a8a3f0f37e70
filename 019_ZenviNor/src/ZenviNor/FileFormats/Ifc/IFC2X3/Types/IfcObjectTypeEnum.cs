/*
 * Enumerates seven object categories, PRODUCT (0) through PROJECT (6), with NOTDEFINED at 7 and no
 * USERDEFINED member.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcObjectTypeEnum
    {
        
        PRODUCT = 0,
        
        PROCESS = 1,
        
        CONTROL = 2,
        
        RESOURCE = 3,
        
        ACTOR = 4,
        
        GROUP = 5,
        
        PROJECT = 6,
        
        NOTDEFINED = 7,
    }

}
