using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Type factory for ifc2x3 version for IfcHeatingValueMeasure2X3.
/// </summary>
internal sealed class HeatingValueMeasureFactory2 : IIfcTypeProvider
{
    /// <exclude />
    public IIfcType GetIfcType()
    {
        // Returns a new IFC2x3 heating value measure type on every call, never a shared instance.
        return new IfcHeatingValueMeasure2X3();
    }
}
