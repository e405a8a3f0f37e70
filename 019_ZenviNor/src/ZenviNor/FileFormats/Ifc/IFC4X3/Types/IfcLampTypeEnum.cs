namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLampTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLampTypeEnum
    {
        COMPACTFLUORESCENT,
        
        FLUORESCENT,
        
        HALOGEN,
        
        HIGHPRESSUREMERCURY,
        
        HIGHPRESSURESODIUM,
        
        LED,
        
        METALHALIDE,
        
        OLED,
        
        TUNGSTENFILAMENT,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
