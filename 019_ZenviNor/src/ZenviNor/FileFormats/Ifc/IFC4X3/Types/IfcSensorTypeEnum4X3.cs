using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSensorTypeEnum4X3
    {
        CO2SENSOR,
        CONDUCTANCESENSOR,
        CONTACTSENSOR,
        COSENSOR,
        EARTHQUAKESENSOR,
        FIRESENSOR,
        FLOWSENSOR,
        FOREIGNOBJECTDETECTIONSENSOR,
        FROSTSENSOR,
        GASSENSOR,
        HEATSENSOR,
        HUMIDITYSENSOR,
        IDENTIFIERSENSOR,
        IONCONCENTRATIONSENSOR,
        LEVELSENSOR,
        LIGHTSENSOR,
        MOISTURESENSOR,
        MOVEMENTSENSOR,
        OBSTACLESENSOR,
        PHSENSOR,
        PRESSURESENSOR,
        RADIATIONSENSOR,
        RADIOACTIVITYSENSOR,
        RAINSENSOR,
        SMOKESENSOR,
        SNOWDEPTHSENSOR,
        SOUNDSENSOR,
        TEMPERATURESENSOR,
        TRAINSENSOR,
        TURNOUTCLOSURESENSOR,
        WHEELSENSOR,
        WINDSENSOR,
        USERDEFINED,
        NOTDEFINED
    }
}
