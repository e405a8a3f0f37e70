namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDoorPanelPositionEnum4X3
    {
        LEFT = 0,
        MIDDLE = 1,
        RIGHT = 2,
        NOTDEFINED = 3,
    }

}
