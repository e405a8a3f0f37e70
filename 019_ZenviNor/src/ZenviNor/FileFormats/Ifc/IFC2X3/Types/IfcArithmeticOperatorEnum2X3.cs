namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcArithmeticOperatorEnum2X3
    {
        ADD = 0,
        DIVIDE = 1,
        MULTIPLY = 2,
        SUBTRACT = 3
    }
}
