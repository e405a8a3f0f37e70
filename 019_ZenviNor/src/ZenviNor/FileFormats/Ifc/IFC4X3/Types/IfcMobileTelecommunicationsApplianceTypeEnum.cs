namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcMobileTelecommunicationsApplianceTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMobileTelecommunicationsApplianceTypeEnum
    {
        ACCESSPOINT,
        
        BASEBANDUNIT,
        
        BASETRANSCEIVERSTATION,
        
        E_UTRAN_NODE_B,
        
        GATEWAY_GPRS_SUPPORT_NODE,
        
        MASTERUNIT,
        
        MOBILESWITCHINGCENTER,
        
        MSCSERVER,
        
        PACKETCONTROLUNIT,
        
        REMOTERADIOUNIT,
        
        REMOTEUNIT,
        
        SERVICE_GPRS_SUPPORT_NODE,
        
        SUBSCRIBERSERVER,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
