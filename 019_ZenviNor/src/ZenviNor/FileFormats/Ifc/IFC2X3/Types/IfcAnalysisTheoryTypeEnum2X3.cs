namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAnalysisTheoryTypeEnum2X3
    {
        FIRST_ORDER_THEORY = 0,
        SECOND_ORDER_THEORY = 1,
        THIRD_ORDER_THEORY = 2,
        FULL_NONLINEAR_THEORY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
