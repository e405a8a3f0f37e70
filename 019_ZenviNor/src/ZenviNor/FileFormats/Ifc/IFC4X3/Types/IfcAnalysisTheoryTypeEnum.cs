namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAnalysisTheoryTypeEnum
    {
        FIRST_ORDER_THEORY,
        FULL_NONLINEAR_THEORY,
        SECOND_ORDER_THEORY,
        THIRD_ORDER_THEORY,
        USERDEFINED,
        NOTDEFINED,
    }
}
