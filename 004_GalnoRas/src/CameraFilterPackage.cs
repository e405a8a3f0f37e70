/*
 * Exposes a fixed set of camera filter settings kept in the base raw dictionary. Each setting is a
 * pair of methods sharing one string key. The public getter reads the stored value as a long and
 * narrows it to ushort. The internal setter widens a ushort to long and stores it. The final
 * override supplies the descriptor list of known properties for this package.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Common;

internal sealed class CameraFilterPackage : RawDictionaryBasePackage
{
    /// <summary>
    /// Every getter here follows the same path: fetch the value stored under its key, convert it
    /// with ToStruct&lt;long&gt; given 0L as the default argument, then cast to ushort. The cast is
    /// unchecked, so only the low 16 bits survive; a stored 65537 reads back as 1.
    /// </summary>
    public ushort GrainyBWFilter()
    {
        ushort result = (ushort)GetValue("GrainyBWFilter").ToStruct<long>(0L);
        return result;
    }

    /// <summary>
    /// Every setter widens the ushort to long before storing, so a value written here reads back
    /// unchanged through the matching getter. Getter and setter must keep an identical key string,
    /// or they stop pairing up.
    /// </summary>
    internal void GrainyBWFilter(ushort value)
    {
        SetValue("GrainyBWFilter", (long)value);
    }

    public ushort SoftFocusFilter()
    {
        ushort result = (ushort)GetValue("SoftFocusFilter").ToStruct<long>(0L);
        return result;
    }

    internal void SoftFocusFilter(ushort value)
    {
        SetValue("SoftFocusFilter", (long)value);
    }

    public ushort ToyCameraFilter()
    {
        ushort result = (ushort)GetValue("ToyCameraFilter").ToStruct<long>(0L);
        return result;
    }

    internal void ToyCameraFilter(ushort value)
    {
        SetValue("ToyCameraFilter", (long)value);
    }

    public ushort MiniatureFilter()
    {
        ushort result = (ushort)GetValue("MiniatureFilter").ToStruct<long>(0L);
        return result;
    }

    internal void MiniatureFilter(ushort value)
    {
        SetValue("MiniatureFilter", (long)value);
    }

    /// <summary>
    /// Each of the three Miniature* keys after MiniatureFilter is a separate entry; setting one
    /// leaves the others as they were.
    /// </summary>
    public ushort MiniatureFilterOrientation()
    {
        ushort result = (ushort)GetValue("MiniatureFilterOrientation").ToStruct<long>(0L);
        return result;
    }

    internal void MiniatureFilterOrientation(ushort value)
    {
        SetValue("MiniatureFilterOrientation", (long)value);
    }

    public ushort MiniatureFilterPosition()
    {
        ushort result = (ushort)GetValue("MiniatureFilterPosition").ToStruct<long>(0L);
        return result;
    }

    internal void MiniatureFilterPosition(ushort value)
    {
        SetValue("MiniatureFilterPosition", (long)value);
    }

    public ushort MiniatureFilterParameter()
    {
        ushort result = (ushort)GetValue("MiniatureFilterParameter").ToStruct<long>(0L);
        return result;
    }

    internal void MiniatureFilterParameter(ushort value)
    {
        SetValue("MiniatureFilterParameter", (long)value);
    }

    public ushort FisheyeFilter()
    {
        ushort result = (ushort)GetValue("FisheyeFilter").ToStruct<long>(0L);
        return result;
    }

    internal void FisheyeFilter(ushort value)
    {
        SetValue("FisheyeFilter", (long)value);
    }

    public ushort PaintingFilter()
    {
        ushort result = (ushort)GetValue("PaintingFilter").ToStruct<long>(0L);
        return result;
    }

    internal void PaintingFilter(ushort value)
    {
        SetValue("PaintingFilter", (long)value);
    }

    public ushort WatercolorFilter()
    {
        ushort result = (ushort)GetValue("WatercolorFilter").ToStruct<long>(0L);
        return result;
    }

    internal void WatercolorFilter(ushort value)
    {
        SetValue("WatercolorFilter", (long)value);
    }

    /// <summary>
    /// Supplies the known property descriptors for this package, building a new
    /// CameraFilterDescriptorList on every call.
    /// </summary>
    internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
    {
        return new CameraFilterDescriptorList();
    }
}
