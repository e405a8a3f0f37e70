namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcPileConstructionEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPileConstructionEnum
    {
        CAST_IN_PLACE,
        
        COMPOSITE,
        
        PRECAST_CONCRETE,
        
        PREFAB_STEEL,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
