namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLightDistributionCurveEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightDistributionCurveEnum
    {
        TYPE_A,
        
        TYPE_B,
        
        TYPE_C,
        
        NOTDEFINED,
    }
}
