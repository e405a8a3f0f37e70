namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcEventTypeEnum4X3
    {
        ENDEVENT = 0,
        INTERMEDIATEEVENT = 1,
        STARTEVENT = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
