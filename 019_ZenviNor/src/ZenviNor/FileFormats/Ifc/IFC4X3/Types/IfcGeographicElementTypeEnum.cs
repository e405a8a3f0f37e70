namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcGeographicElementTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGeographicElementTypeEnum
    {
        SOIL_BORING_POINT,
        
        TERRAIN,
        
        VEGETATION,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
