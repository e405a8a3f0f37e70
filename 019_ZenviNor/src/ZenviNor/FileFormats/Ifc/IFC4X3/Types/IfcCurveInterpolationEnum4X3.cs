namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcCurveInterpolationEnum4X3
{
    LINEAR,
    LOG_LINEAR,
    LOG_LOG,
    NOTDEFINED
}
