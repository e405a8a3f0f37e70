/*
 * Analysis model kinds numbered 0 to 4; IN_PLANE_LOADING_2D is the default, USERDEFINED 3 and
 * NOTDEFINED 4.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcAnalysisModelTypeEnum4
{
    IN_PLANE_LOADING_2D,
    OUT_PLANE_LOADING_2D,
    LOADING_3D,
    USERDEFINED,
    NOTDEFINED
}
