namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDoorPanelOperationEnum4X3
    {
        DOUBLE_ACTING = 0,
        FIXEDPANEL = 1,
        FOLDING = 2,
        REVOLVING = 3,
        ROLLINGUP = 4,
        SLIDING = 5,
        SWINGING = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }

}
