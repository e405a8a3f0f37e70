/*
 * Wraps a GLB accessor and exposes a formatted description built from its logical index and name,
 * its source buffer view, and an AccessorInfo combining dimensions, encoding and normalization.
 */
using System;
using System.Text;

internal sealed class AccessorWrapper
{
    private readonly ZenviNor.FileFormats.GLB.Accessor accessor = default;
    public AccessorWrapper(ZenviNor.FileFormats.GLB.Accessor a)
    {
        accessor = a;
    }
    public string Describe()
    {
        return global::System.String.Format(ResourceStrings2.GetString(-923350855), accessor.LogicalIndex, accessor.Name);
    }
    public ZenviNor.FileFormats.GLB.BufferView GetBufferView()
    {
        return accessor.SourceBufferView;
    }
    public AccessorInfo GetInfo()
    {
        return new AccessorInfo(accessor.Dimensions, accessor.Encoding, accessor.Normalized);
    }
}
