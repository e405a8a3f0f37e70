using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightDistributionCurveEnum
    {
        TYPE_A ,
        TYPE_B ,
        TYPE_C ,
        NOTDEFINED ,
    } //--enum IfcLightDistributionCurveEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
