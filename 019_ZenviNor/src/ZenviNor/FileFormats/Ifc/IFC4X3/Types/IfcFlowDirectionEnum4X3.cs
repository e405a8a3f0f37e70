namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFlowDirectionEnum4X3
    {
        SINK = 0,
        SOURCE = 1,
        SOURCEANDSINK = 2,
        NOTDEFINED = 3,
    }

}
