/*
 * Enumerates four tendon kinds, STRAND (0) to COATED (3), with USERDEFINED (4) and NOTDEFINED (5)
 * last.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcTendonTypeEnum
    {
        
        STRAND = 0,
        
        WIRE = 1,
        
        BAR = 2,
        
        COATED = 3,
        
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
