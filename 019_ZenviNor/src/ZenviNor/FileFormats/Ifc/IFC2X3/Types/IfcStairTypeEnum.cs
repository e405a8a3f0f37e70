/*
 * Enumerates stair configurations with explicit values 0 to 15. After the two straight runs (0,
 * 1), winding and turn variants come in pairs: quarter (2, 3), half (4, 5), two-quarter (6, 7) and
 * three-quarter (8, 9). Spiral, double return and two curved runs (10 to 13) follow, then
 * USERDEFINED (14) and NOTDEFINED (15).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a stair.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcStairTypeEnum
    {
        
        STRAIGHT_RUN_STAIR = 0,
        
        TWO_STRAIGHT_RUN_STAIR = 1,
        
        QUARTER_WINDING_STAIR = 2,
        
        QUARTER_TURN_STAIR = 3,
        
        HALF_WINDING_STAIR = 4,
        
        HALF_TURN_STAIR = 5,
        
        TWO_QUARTER_WINDING_STAIR = 6,
        
        TWO_QUARTER_TURN_STAIR = 7,
        
        THREE_QUARTER_WINDING_STAIR = 8,
        
        THREE_QUARTER_TURN_STAIR = 9,
        
        SPIRAL_STAIR = 10,
        
        DOUBLE_RETURN_STAIR = 11,
        
        CURVED_RUN_STAIR = 12,
        
        TWO_CURVED_RUN_STAIR = 13,
        
        USERDEFINED = 14,
        
        NOTDEFINED = 15,
    }

}
