namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLoadGroupTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLoadGroupTypeEnum
    {
        LOAD_CASE,
        
        LOAD_COMBINATION,
        
        LOAD_GROUP,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
