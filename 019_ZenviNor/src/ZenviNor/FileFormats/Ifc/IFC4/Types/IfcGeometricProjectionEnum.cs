using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGeometricProjectionEnum
    {
        GRAPH_VIEW ,
        SKETCH_VIEW ,
        MODEL_VIEW ,
        PLAN_VIEW ,
        REFLECTED_PLAN_VIEW ,
        SECTION_VIEW ,
        ELEVATION_VIEW ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcGeometricProjectionEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
