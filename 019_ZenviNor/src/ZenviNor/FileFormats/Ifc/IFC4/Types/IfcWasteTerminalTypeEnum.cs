namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcWasteTerminalTypeEnum
    {
        FLOORTRAP,
        FLOORWASTE,
        GULLYSUMP,
        GULLYTRAP,
        ROOFDRAIN,
        WASTEDISPOSALUNIT,
        WASTETRAP,
        USERDEFINED,
        NOTDEFINED,
    }
}
