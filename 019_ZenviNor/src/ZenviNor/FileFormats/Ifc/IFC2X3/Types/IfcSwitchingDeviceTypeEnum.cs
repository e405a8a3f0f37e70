/*
 * Enumerates five switching device kinds, CONTACTOR (0) to TOGGLESWITCH (4), then USERDEFINED (5)
 * and NOTDEFINED (6), all with explicit values.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSwitchingDeviceTypeEnum
    {
        
        CONTACTOR = 0,
        
        EMERGENCYSTOP = 1,
        
        STARTER = 2,
        
        SWITCHDISCONNECTOR = 3,
        
        TOGGLESWITCH = 4,
        
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
