namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcProjectedOrTrueLengthEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProjectedOrTrueLengthEnum
    {
        PROJECTED_LENGTH,
        
        TRUE_LENGTH,
    }
}
