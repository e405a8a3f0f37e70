namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcFlowDirectionEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowDirectionEnum
    {
        SOURCE = 0,
        SINK = 1,
        SOURCEANDSINK = 2,
        NOTDEFINED = 3,
    }
}
