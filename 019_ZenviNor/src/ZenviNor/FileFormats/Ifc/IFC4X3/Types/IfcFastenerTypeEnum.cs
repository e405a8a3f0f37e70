namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcFastenerTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFastenerTypeEnum
    {
        GLUE,
        
        MORTAR,
        
        WELD,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
