namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcMemberTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMemberTypeEnum
    {
        ARCH_SEGMENT,
        
        BRACE,
        
        CHORD,
        
        COLLAR,
        
        MEMBER,
        
        MULLION,
        
        PLATE,
        
        POST,
        
        PURLIN,
        
        RAFTER,
        
        STAY_CABLE,
        
        STIFFENING_RIB,
        
        STRINGER,
        
        STRUCTURALCABLE,
        
        STRUT,
        
        STUD,
        
        SUSPENDER,
        
        SUSPENSION_CABLE,
        
        TIEBAR,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
