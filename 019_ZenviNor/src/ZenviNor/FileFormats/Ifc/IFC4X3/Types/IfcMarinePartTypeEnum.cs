namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcMarinePartTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMarinePartTypeEnum
    {
        ABOVEWATERLINE,
        
        ANCHORAGE,
        
        APPROACHCHANNEL,
        
        BELOWWATERLINE,
        
        BERTHINGSTRUCTURE,
        
        CHAMBER,
        
        CILL_LEVEL,
        
        COPELEVEL,
        
        CORE,
        
        CREST,
        
        GATEHEAD,
        
        GUDINGSTRUCTURE,
        
        HIGHWATERLINE,
        
        LANDFIELD,
        
        LEEWARDSIDE,
        
        LOWWATERLINE,
        
        MANUFACTURING,
        
        NAVIGATIONALAREA,
        
        PROTECTION,
        
        SHIPTRANSFER,
        
        STORAGEAREA,
        
        VEHICLESERVICING,
        
        WATERFIELD,
        
        WEATHERSIDE,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
