namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcLaborResourceTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLaborResourceTypeEnum
    {
        ADMINISTRATION,
        
        CARPENTRY,
        
        CLEANING,
        
        CONCRETE,
        
        DRYWALL,
        
        ELECTRIC,
        
        FINISHING,
        
        FLOORING,
        
        GENERAL,
        
        HVAC,
        
        LANDSCAPING,
        
        MASONRY,
        
        PAINTING,
        
        PAVING,
        
        PLUMBING,
        
        ROOFING,
        
        SITEGRADING,
        
        STEELWORK,
        
        SURVEYING,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
