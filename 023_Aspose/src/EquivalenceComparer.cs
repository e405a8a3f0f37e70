/// <summary>
/// Treats two pixel formats as equivalent when they are the same reference, or when both are
/// non-null with equal colour space, channel count and channel depths.
/// </summary>
[MarkerAttribute2]
internal static class EquivalenceComparer {
    [MarkerAttribute2]
    public static bool AreEquivalent(PixelFormat2 left, PixelFormat2 right) {
        if (left == right) {
            return true;
        }
        // This is reached only when the references differ, so two nulls already returned true
        // above.
        if (left == null || right == null) {
            return false;
        }
        return left.ColorSpace() == right.ColorSpace() && left.ChannelCount() == right.ChannelCount() && ArrayCloner.B<int>(left.GetChannelDepths(), right.GetChannelDepths());
    }
}
