using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;

internal sealed class Ifc4CurveStyleFontSelectFactory : IIfcTypeProvider {
    /// <summary>
    /// Each call returns a new instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurveStyleFontSelect4();
    }
}
