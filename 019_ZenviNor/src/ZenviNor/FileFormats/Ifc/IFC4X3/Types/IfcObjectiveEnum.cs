namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcObjectiveEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcObjectiveEnum
    {
        CODECOMPLIANCE,
        
        CODEWAIVER,
        
        DESIGNINTENT,
        
        EXTERNAL,
        
        HEALTHANDSAFETY,
        
        MERGECONFLICT,
        
        MODELVIEW,
        
        PARAMETER,
        
        REQUIREMENT,
        
        SPECIFICATION,
        
        TRIGGERCONDITION,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
