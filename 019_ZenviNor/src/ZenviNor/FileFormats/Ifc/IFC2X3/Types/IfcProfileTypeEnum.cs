/*
 * Holds two profile kinds: CURVE (0), which an unset field of this type holds, and AREA (1).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProfileTypeEnum
    {
        
        CURVE = 0,
        
        AREA = 1,
    }

}
