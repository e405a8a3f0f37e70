/*
 * Enumerates humidifier kinds with explicit values 0 to 14. STEAMINJECTION comes first, then seven
 * adiabatic variants (1 to 7) and five assisted variants (8 to 12), with USERDEFINED (13) and
 * NOTDEFINED (14) last.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcHumidifierTypeEnum
    {
        
        STEAMINJECTION = 0,
        
        ADIABATICAIRWASHER = 1,
        
        ADIABATICPAN = 2,
        
        ADIABATICWETTEDELEMENT = 3,
        
        ADIABATICATOMIZING = 4,
        
        ADIABATICULTRASONIC = 5,
        
        ADIABATICRIGIDMEDIA = 6,
        
        ADIABATICCOMPRESSEDAIRNOZZLE = 7,
        
        ASSISTEDELECTRIC = 8,
        
        ASSISTEDNATURALGAS = 9,
        
        ASSISTEDPROPANE = 10,
        
        ASSISTEDBUTANE = 11,
        
        ASSISTEDSTEAM = 12,
        
        USERDEFINED = 13,
        
        NOTDEFINED = 14,
    }

}
