namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcArithmeticOperatorEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcArithmeticOperatorEnum
    {
        ADD = 0,
        DIVIDE = 1,
        MULTIPLY = 2,
        SUBTRACT = 3,
    }
}
