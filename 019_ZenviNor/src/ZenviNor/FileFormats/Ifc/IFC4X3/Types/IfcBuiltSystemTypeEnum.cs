namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBuiltSystemTypeEnum
    {
        EROSIONPREVENTION,
        FENESTRATION,
        FOUNDATION,
        LOADBEARING,
        MOORING,
        OUTERSHELL,
        PRESTRESSING,
        RAILWAYLINE,
        RAILWAYTRACK,
        REINFORCING,
        SHADING,
        TRACKCIRCUIT,
        TRANSPORT,
        USERDEFINED,
        NOTDEFINED,
    }
}
