namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCompressorTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCompressorTypeEnum
    {
        DYNAMIC = 0,
        RECIPROCATING = 1,
        ROTARY = 2,
        SCROLL = 3,
        TROCHOIDAL = 4,
        SINGLESTAGE = 5,
        BOOSTER = 6,
        OPENTYPE = 7,
        HERMETIC = 8,
        SEMIHERMETIC = 9,
        WELDEDSHELLHERMETIC = 10,
        ROLLINGPISTON = 11,
        ROTARYVANE = 12,
        SINGLESCREW = 13,
        TWINSCREW = 14,
        USERDEFINED = 15,
        NOTDEFINED = 16,
    }
}
