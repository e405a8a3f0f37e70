/*
 * Enumerates service life factors whose letter prefixes A to G line up with their values 0 to 6,
 * followed by USERDEFINED (7) and NOTDEFINED (8).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcServiceLifeFactorTypeEnum
    {
        
        A_QUALITYOFCOMPONENTS = 0,
        
        B_DESIGNLEVEL = 1,
        
        C_WORKEXECUTIONLEVEL = 2,
        
        D_INDOORENVIRONMENT = 3,
        
        E_OUTDOORENVIRONMENT = 4,
        
        F_INUSECONDITIONS = 5,
        
        G_MAINTENANCELEVEL = 6,
        
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
