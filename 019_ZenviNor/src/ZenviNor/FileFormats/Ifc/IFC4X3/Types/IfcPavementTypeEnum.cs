namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcPavementTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPavementTypeEnum
    {
        FLEXIBLE,
        
        RIGID,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
