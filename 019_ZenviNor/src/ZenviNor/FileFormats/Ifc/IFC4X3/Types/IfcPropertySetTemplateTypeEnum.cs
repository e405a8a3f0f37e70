namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcPropertySetTemplateTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPropertySetTemplateTypeEnum
    {
        PSET_MATERIALDRIVEN,
        
        PSET_OCCURRENCEDRIVEN,
        
        PSET_PERFORMANCEDRIVEN,
        
        PSET_PROFILEDRIVEN,
        
        PSET_TYPEDRIVENONLY,
        
        PSET_TYPEDRIVENOVERRIDE,
        
        QTO_OCCURRENCEDRIVEN,
        
        QTO_TYPEDRIVENONLY,
        
        QTO_TYPEDRIVENOVERRIDE,
        
        NOTDEFINED,
    }
}
