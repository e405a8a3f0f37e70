namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcProtectiveDeviceTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProtectiveDeviceTypeEnum
    {
        ANTI_ARCING_DEVICE,
        
        CIRCUITBREAKER,
        
        EARTHINGSWITCH,
        
        EARTHLEAKAGECIRCUITBREAKER,
        
        FUSEDISCONNECTOR,
        
        RESIDUALCURRENTCIRCUITBREAKER,
        
        RESIDUALCURRENTSWITCH,
        
        SPARKGAP,
        
        VARISTOR,
        
        VOLTAGELIMITER,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
