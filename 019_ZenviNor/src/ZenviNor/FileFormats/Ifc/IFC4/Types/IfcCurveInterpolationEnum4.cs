namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the allowed types for non-linear curve interpolation.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcCurveInterpolationEnum4
{
    LINEAR,
    LOG_LINEAR,
    LOG_LOG,
    NOTDEFINED
}
