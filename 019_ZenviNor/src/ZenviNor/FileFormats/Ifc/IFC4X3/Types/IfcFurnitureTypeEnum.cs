namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcFurnitureTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFurnitureTypeEnum
    {
        BED,
        
        CHAIR,
        
        DESK,
        
        FILECABINET,
        
        SHELF,
        
        SOFA,
        
        TABLE,
        
        TECHNICALCABINET,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
