/*
 * Enumerates occupant roles with explicit values 0 to 8. The seven concrete roles are alphabetical
 * and are followed by USERDEFINED (7) and NOTDEFINED (8).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcOccupantTypeEnum
    {
        
        ASSIGNEE = 0,
        
        ASSIGNOR = 1,
        
        LESSEE = 2,
        
        LESSOR = 3,
        
        LETTINGAGENT = 4,
        
        OWNER = 5,
        
        TENANT = 6,
        
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
