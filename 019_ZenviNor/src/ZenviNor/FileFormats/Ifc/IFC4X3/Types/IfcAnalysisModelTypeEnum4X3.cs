namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcAnalysisModelTypeEnum4X3
{
    IN_PLANE_LOADING_2D,
    LOADING_3D,
    OUT_PLANE_LOADING_2D,
    USERDEFINED,
    NOTDEFINED
}
