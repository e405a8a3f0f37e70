namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLightEmissionSourceEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightEmissionSourceEnum
    {
        COMPACTFLUORESCENT,
        
        FLUORESCENT,
        
        HIGHPRESSUREMERCURY,
        
        HIGHPRESSURESODIUM,
        
        LIGHTEMITTINGDIODE,
        
        LOWPRESSURESODIUM,
        
        LOWVOLTAGEHALOGEN,
        
        MAINVOLTAGEHALOGEN,
        
        METALHALIDE,
        
        TUNGSTENFILAMENT,
        
        NOTDEFINED,
    }
}
