namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLiquidTerminalTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLiquidTerminalTypeEnum
    {
        HOSEREEL,
        
        LOADINGARM,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
