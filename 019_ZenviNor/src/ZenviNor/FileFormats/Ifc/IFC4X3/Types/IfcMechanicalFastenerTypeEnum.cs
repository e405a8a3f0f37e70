namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcMechanicalFastenerTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMechanicalFastenerTypeEnum
    {
        ANCHORBOLT,
        
        BOLT,
        
        CHAIN,
        
        COUPLER,
        
        DOWEL,
        
        NAIL,
        
        NAILPLATE,
        
        RAILFASTENING,
        
        RAILJOINT,
        
        RIVET,
        
        ROPE,
        
        SCREW,
        
        SHEARCONNECTOR,
        
        STAPLE,
        
        STUDSHEARCONNECTOR,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
