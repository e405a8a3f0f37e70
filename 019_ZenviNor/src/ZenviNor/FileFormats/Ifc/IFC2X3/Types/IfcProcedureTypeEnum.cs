/*
 * Enumerates procedure kinds with explicit values 0 to 8. The three ADVICE_ members come first (0
 * to 2), then four further kinds (3 to 6), then USERDEFINED (7) and NOTDEFINED (8).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Types of procedures.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProcedureTypeEnum
    {
        
        ADVICE_CAUTION = 0,
        
        ADVICE_NOTE = 1,
        
        ADVICE_WARNING = 2,
        
        CALIBRATION = 3,
        
        DIAGNOSTIC = 4,
        
        SHUTDOWN = 5,
        
        STARTUP = 6,
        
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
