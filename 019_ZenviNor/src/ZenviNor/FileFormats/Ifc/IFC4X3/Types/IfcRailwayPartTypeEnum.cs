namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcRailwayPartTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRailwayPartTypeEnum
    {
        ABOVETRACK,
        
        DILATIONTRACK,
        
        LINESIDE,
        
        LINESIDEPART,
        
        PLAINTRACK,
        
        SUBSTRUCTURE,
        
        TRACK,
        
        TRACKPART,
        
        TURNOUTTRACK,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
