namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCompressorTypeEnum
    {
        BOOSTER,
        DYNAMIC,
        HERMETIC,
        OPENTYPE,
        RECIPROCATING,
        ROLLINGPISTON,
        ROTARY,
        ROTARYVANE,
        SCROLL,
        SEMIHERMETIC,
        SINGLESCREW,
        SINGLESTAGE,
        TROCHOIDAL,
        TWINSCREW,
        WELDEDSHELLHERMETIC,
        USERDEFINED,
        NOTDEFINED
    }
}
