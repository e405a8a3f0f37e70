namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcInternalOrExternalEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcInternalOrExternalEnum
    {
        EXTERNAL,
        
        EXTERNAL_EARTH,
        
        EXTERNAL_FIRE,
        
        EXTERNAL_WATER,
        
        INTERNAL,
        
        NOTDEFINED,
    }
}
