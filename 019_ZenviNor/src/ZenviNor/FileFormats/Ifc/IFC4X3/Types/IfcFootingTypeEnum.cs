namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcFootingTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFootingTypeEnum
    {
        CAISSON_FOUNDATION,
        
        FOOTING_BEAM,
        
        PAD_FOOTING,
        
        PILE_CAP,
        
        STRIP_FOOTING,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
