/// <summary>
/// Equality helpers for RgbColor and PackedColor. RGB values match channel by channel, and packed
/// values match by their whole int. A packed value equals an RGB value only when it is opaque and
/// its three channels match. The object overloads return false for null or any other type and
/// otherwise pass to the typed overloads.
/// </summary>
internal static class ComponentEquality
{
    internal static bool AreEqual(RgbColor left, RgbColor right)
    {
        return left.Red() == right.Red() && left.Green() == right.Green() && left.Blue() == right.Blue();
    }

    internal static bool AreEqual(PackedColor left, PackedColor right)
    {
        return left.ToInt() == right.ToInt();
    }

    internal static bool AreEqual(PackedColor left, RgbColor right)
    {
        return left.IsOpaque() && left.Red() == right.Red() && left.Green() == right.Green() && left.Blue() == right.Blue();
    }

    internal static bool AreEqual(PackedColor left, object right)
    {
        if (right == null)
            return false;
        if (right is PackedColor packed)
        {
            return ComponentEquality.AreEqual(left, packed);
        }
        // A boxed RgbColor unboxes through the nullable cast, and any other boxed type gives an
        // empty nullable and so false.
        System.Nullable<RgbColor> rgb = right as System.Nullable<RgbColor>;
        return rgb.HasValue && ComponentEquality.AreEqual(left, rgb.Value);
    }

    internal static bool AreEqual(RgbColor left, object right)
    {
        if (right == null)
            return false;
        if (right is PackedColor packed)
        {
            return ComponentEquality.AreEqual(packed, left);
        }
        System.Nullable<RgbColor> rgb = right as System.Nullable<RgbColor>;
        return rgb.HasValue && ComponentEquality.AreEqual(left, rgb.Value);
    }
}
