namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAheadOrBehind2X3
    {
        AHEAD = 0,
        BEHIND = 1
    }
}
