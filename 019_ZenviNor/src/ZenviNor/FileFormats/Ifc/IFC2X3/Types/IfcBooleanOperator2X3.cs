namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcBooleanOperator2X3
    {
        UNION = 0,
        INTERSECTION = 1,
        DIFFERENCE = 2
    }
}
