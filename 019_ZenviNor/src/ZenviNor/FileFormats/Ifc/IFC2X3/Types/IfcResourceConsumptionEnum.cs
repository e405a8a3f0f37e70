/*
 * Enumerates consumption states with explicit values 0 to 7: three consumed states (0 to 2), three
 * occupied states (3 to 5), then USERDEFINED (6) and NOTDEFINED (7).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcResourceConsumptionEnum
    {
        
        CONSUMED = 0,
        
        PARTIALLYCONSUMED = 1,
        
        NOTCONSUMED = 2,
        
        OCCUPIED = 3,
        
        PARTIALLYOCCUPIED = 4,
        
        NOTOCCUPIED = 5,
        
        USERDEFINED = 6,
        
        NOTDEFINED = 7,
    }

}
