namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcPreferredSurfaceCurveRepresentation</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPreferredSurfaceCurveRepresentation
    {
        CURVE3D,
        
        PCURVE_S1,
        
        PCURVE_S2,
    }
}
