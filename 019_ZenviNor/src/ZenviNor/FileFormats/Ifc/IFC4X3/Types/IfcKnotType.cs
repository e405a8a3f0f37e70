namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcKnotType</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcKnotType
    {
        PIECEWISE_BEZIER_KNOTS,
        
        QUASI_UNIFORM_KNOTS,
        
        UNIFORM_KNOTS,
        
        UNSPECIFIED,
    }
}
