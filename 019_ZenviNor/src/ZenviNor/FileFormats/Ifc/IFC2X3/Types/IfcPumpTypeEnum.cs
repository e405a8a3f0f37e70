/*
 * Enumerates five pump kinds, CIRCULATOR (0) to VERTICALTURBINE (4), followed by USERDEFINED (5)
 * and NOTDEFINED (6), all with explicit values.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPumpTypeEnum
    {
        
        CIRCULATOR = 0,
        
        ENDSUCTION = 1,
        
        SPLITCASE = 2,
        
        VERTICALINLINE = 3,
        
        VERTICALTURBINE = 4,
        
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
