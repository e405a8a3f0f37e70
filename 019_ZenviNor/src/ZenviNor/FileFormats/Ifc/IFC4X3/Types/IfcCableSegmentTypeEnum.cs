namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCableSegmentTypeEnum
    {
        BUSBARSEGMENT,
        CABLESEGMENT,
        CONDUCTORSEGMENT,
        CONTACTWIRESEGMENT,
        CORESEGMENT,
        FIBERSEGMENT,
        FIBERTUBE,
        OPTICALCABLESEGMENT,
        STITCHWIRE,
        WIREPAIRSEGMENT,
        USERDEFINED,
        NOTDEFINED,
    }
}
