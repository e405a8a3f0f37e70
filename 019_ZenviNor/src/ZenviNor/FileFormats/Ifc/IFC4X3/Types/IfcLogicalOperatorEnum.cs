namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLogicalOperatorEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLogicalOperatorEnum
    {
        LOGICALAND,
        
        LOGICALNOTAND,
        
        LOGICALNOTOR,
        
        LOGICALOR,
        
        LOGICALXOR,
    }
}
