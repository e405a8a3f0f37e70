namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDoorTypeEnum4X3
    {
        BOOM_BARRIER = 0,
        DOOR = 1,
        GATE = 2,
        TRAPDOOR = 3,
        TURNSTILE = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }

}
