/*
 * Enumerates predefined flow meter kinds with explicit, gapless values 0 to 7. The two catch-all
 * members, USERDEFINED and NOTDEFINED, close the list.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined types of flow meter.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowMeterTypeEnum
    {
        
        ELECTRICMETER = 0,
        
        ENERGYMETER = 1,
        
        FLOWMETER = 2,
        
        GASMETER = 3,
        
        OILMETER = 4,
        
        WATERMETER = 5,
        
        USERDEFINED = 6,
        
        NOTDEFINED = 7,
    }

}
