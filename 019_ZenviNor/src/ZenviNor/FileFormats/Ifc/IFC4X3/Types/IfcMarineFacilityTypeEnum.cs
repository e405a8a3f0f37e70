namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcMarineFacilityTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMarineFacilityTypeEnum
    {
        BARRIERBEACH,
        
        BREAKWATER,
        
        CANAL,
        
        DRYDOCK,
        
        FLOATINGDOCK,
        
        HYDROLIFT,
        
        JETTY,
        
        LAUNCHRECOVERY,
        
        MARINEDEFENCE,
        
        NAVIGATIONALCHANNEL,
        
        PORT,
        
        QUAY,
        
        REVETMENT,
        
        SHIPLIFT,
        
        SHIPLOCK,
        
        SHIPYARD,
        
        SLIPWAY,
        
        WATERWAY,
        
        WATERWAYSHIPLIFT,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
