namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Defines list of attribute enumeration values for Pset_MaterialCommon.GeometricProjection.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGeometricProjectionEnum
    {
        
        /// <summary>
        /// Default (0) is GRAPH_VIEW, so a field never set still reads as a real view kind.
        /// </summary>
        GRAPH_VIEW = 0,
        
        SKETCH_VIEW = 1,
        
        MODEL_VIEW = 2,
        
        PLAN_VIEW = 3,
        
        /// <summary>
        /// REFLECTED_PLAN_VIEW (4) is a member of its own, distinct from PLAN_VIEW (3).
        /// </summary>
        REFLECTED_PLAN_VIEW = 4,
        
        SECTION_VIEW = 5,
        
        ELEVATION_VIEW = 6,
        
        /// <summary>
        /// USERDEFINED (7) and NOTDEFINED (8) follow the seven named view kinds.
        /// </summary>
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
