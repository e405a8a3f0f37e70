namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcHumidifierTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcHumidifierTypeEnum
    {
        ADIABATICAIRWASHER,
        
        ADIABATICATOMIZING,
        
        ADIABATICCOMPRESSEDAIRNOZZLE,
        
        ADIABATICPAN,
        
        ADIABATICRIGIDMEDIA,
        
        ADIABATICULTRASONIC,
        
        ADIABATICWETTEDELEMENT,
        
        ASSISTEDBUTANE,
        
        ASSISTEDELECTRIC,
        
        ASSISTEDNATURALGAS,
        
        ASSISTEDPROPANE,
        
        ASSISTEDSTEAM,
        
        STEAMINJECTION,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
