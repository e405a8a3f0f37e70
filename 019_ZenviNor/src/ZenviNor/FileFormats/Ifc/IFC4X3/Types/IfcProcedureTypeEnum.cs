namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcProcedureTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProcedureTypeEnum
    {
        ADVICE_CAUTION,
        
        ADVICE_NOTE,
        
        ADVICE_WARNING,
        
        CALIBRATION,
        
        DIAGNOSTIC,
        
        SHUTDOWN,
        
        STARTUP,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
