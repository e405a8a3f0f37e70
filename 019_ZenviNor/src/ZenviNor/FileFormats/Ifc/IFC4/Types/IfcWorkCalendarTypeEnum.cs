namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcWorkCalendarTypeEnum
    {
        FIRSTSHIFT,
        SECONDSHIFT,
        THIRDSHIFT,
        USERDEFINED,
        NOTDEFINED,
    }
}
