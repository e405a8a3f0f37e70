namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcGeometricProjectionEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGeometricProjectionEnum
    {
        ELEVATION_VIEW,
        
        GRAPH_VIEW,
        
        MODEL_VIEW,
        
        PLAN_VIEW,
        
        REFLECTED_PLAN_VIEW,
        
        SECTION_VIEW,
        
        SKETCH_VIEW,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
