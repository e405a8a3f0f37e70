namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcEventTriggerTypeEnum4X3
    {
        EVENTCOMPLEX = 0,
        EVENTMESSAGE = 1,
        EVENTRULE = 2,
        EVENTTIME = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
