namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcPlateTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPlateTypeEnum
    {
        BASE_PLATE,
        
        COVER_PLATE,
        
        CURTAIN_PANEL,
        
        FLANGE_PLATE,
        
        GUSSET_PLATE,
        
        SHEET,
        
        SPLICE_PLATE,
        
        STIFFENER_PLATE,
        
        WEB_PLATE,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
