namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcAnalysisTheoryTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAnalysisTheoryTypeEnum
    {
        FIRST_ORDER_THEORY = 0,
        SECOND_ORDER_THEORY = 1,
        THIRD_ORDER_THEORY = 2,
        FULL_NONLINEAR_THEORY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
