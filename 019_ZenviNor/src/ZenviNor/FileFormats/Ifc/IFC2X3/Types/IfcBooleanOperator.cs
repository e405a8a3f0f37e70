namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcBooleanOperator entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBooleanOperator
    {
        UNION = 0,
        INTERSECTION = 1,
        DIFFERENCE = 2,
    }
}
