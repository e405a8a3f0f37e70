namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcGridTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGridTypeEnum
    {
        IRREGULAR,
        
        RADIAL,
        
        RECTANGULAR,
        
        TRIANGULAR,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
