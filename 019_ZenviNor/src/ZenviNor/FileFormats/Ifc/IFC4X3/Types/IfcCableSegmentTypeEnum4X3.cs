namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcCableSegmentTypeEnum4X3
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
    NOTDEFINED
}
