/*
 * Enumerates seven pipe fitting kinds in alphabetical order, BEND (0) to TRANSITION (6), with
 * USERDEFINED (7) and NOTDEFINED (8) closing the list.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPipeFittingTypeEnum
    {
        
        BEND = 0,
        
        CONNECTOR = 1,
        
        ENTRY = 2,
        
        EXIT = 3,
        
        JUNCTION = 4,
        
        OBSTRUCTION = 5,
        
        TRANSITION = 6,
        
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
