namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcValveTypeEnum
    {
        AIRRELEASE,
        ANTIVACUUM,
        CHANGEOVER,
        CHECK,
        COMMISSIONING,
        DIVERTING,
        DRAWOFFCOCK,
        DOUBLECHECK,
        DOUBLEREGULATING,
        FAUCET,
        FLUSHING,
        GASCOCK,
        GASTAP,
        ISOLATING,
        MIXING,
        PRESSUREREDUCING,
        PRESSURERELIEF,
        REGULATING,
        SAFETYCUTOFF,
        STEAMTRAP,
        STOPCOCK,
        USERDEFINED,
        NOTDEFINED,
    }
}
