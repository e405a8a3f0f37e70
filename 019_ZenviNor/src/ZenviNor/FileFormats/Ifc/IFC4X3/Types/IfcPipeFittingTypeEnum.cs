namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcPipeFittingTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPipeFittingTypeEnum
    {
        BEND,
        
        CONNECTOR,
        
        ENTRY,
        
        EXIT,
        
        JUNCTION,
        
        OBSTRUCTION,
        
        TRANSITION,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
