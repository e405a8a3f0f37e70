namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcAnalysisTheoryTypeEnum4X3
{
    FIRST_ORDER_THEORY,
    FULL_NONLINEAR_THEORY,
    SECOND_ORDER_THEORY,
    THIRD_ORDER_THEORY,
    USERDEFINED,
    NOTDEFINED
}
