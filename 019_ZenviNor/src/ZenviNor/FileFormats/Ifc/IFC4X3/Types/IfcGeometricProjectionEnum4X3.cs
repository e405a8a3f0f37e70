namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGeometricProjectionEnum4X3
    {
        ELEVATION_VIEW = 0,
        GRAPH_VIEW = 1,
        MODEL_VIEW = 2,
        PLAN_VIEW = 3,
        REFLECTED_PLAN_VIEW = 4,
        SECTION_VIEW = 5,
        SKETCH_VIEW = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }

}
