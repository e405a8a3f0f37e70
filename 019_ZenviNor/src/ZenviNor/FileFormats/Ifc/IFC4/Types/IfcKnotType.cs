using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcKnotType
    {
        UNIFORM_KNOTS ,
        QUASI_UNIFORM_KNOTS ,
        PIECEWISE_BEZIER_KNOTS ,
        UNSPECIFIED ,
    } //--enum IfcKnotType
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
