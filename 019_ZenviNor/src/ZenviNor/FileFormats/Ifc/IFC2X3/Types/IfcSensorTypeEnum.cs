/*
 * Enumerates thirteen sensor kinds in alphabetical order, CO2SENSOR (0) to TEMPERATURESENSOR (12),
 * then USERDEFINED (13) and NOTDEFINED (14).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a sensor.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSensorTypeEnum
    {
        
        CO2SENSOR = 0,
        
        FIRESENSOR = 1,
        
        FLOWSENSOR = 2,
        
        GASSENSOR = 3,
        
        HEATSENSOR = 4,
        
        HUMIDITYSENSOR = 5,
        
        LIGHTSENSOR = 6,
        
        MOISTURESENSOR = 7,
        
        MOVEMENTSENSOR = 8,
        
        PRESSURESENSOR = 9,
        
        SMOKESENSOR = 10,
        
        SOUNDSENSOR = 11,
        
        TEMPERATURESENSOR = 12,
        
        /// <summary>
        /// An integer outside 0 to 14 can still be cast to this type without error, and
        /// Enum.IsDefined tells such values apart from real members.
        /// </summary>
        USERDEFINED = 13,
        
        NOTDEFINED = 14,
    }

}
