/// <summary>
/// Contains methods for working with bit-masked enum.
/// </summary>
internal static class FlagsHelper
{
    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag Normalize(ImageFlag initialValue) {
        // The mask is 0, so OR adds nothing and the value comes back unchanged.
        return NormalizeFlags(initialValue, true);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag NormalizeFlags(ImageFlag initialValue, bool maskAdd) {
        return WithFlag(initialValue, (ImageFlag)0, maskAdd);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasNoFlags(ImageFlag inValue) {
        // x & 0 is always 0, so this returns true for every value.
        return HasFlag(inValue, (ImageFlag)0);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableOne(ImageFlag initialValue) {
        return EnableOneWith(initialValue, true);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableOneWith(ImageFlag initialValue, bool maskAdd) {
        // With maskAdd false the value comes back unchanged; nothing in this class ever clears a
        // bit.
        return WithFlag(initialValue, (ImageFlag)1, maskAdd);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasOne(ImageFlag inValue) {
        return HasFlag(inValue, (ImageFlag)1);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableTwo(ImageFlag initialValue) {
        return EnableTwoWith(initialValue, true);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableTwoWith(ImageFlag initialValue, bool maskAdd) {
        return WithFlag(initialValue, (ImageFlag)2, maskAdd);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasTwo(ImageFlag inValue) {
        return HasFlag(inValue, (ImageFlag)2);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableFour(ImageFlag initialValue) {
        return EnableFourWith(initialValue, true);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableFourWith(ImageFlag initialValue, bool maskAdd) {
        return WithFlag(initialValue, (ImageFlag)4, maskAdd);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasFour(ImageFlag inValue) {
        return HasFlag(inValue, (ImageFlag)4);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableEight(ImageFlag initialValue) {
        return EnableEightWith(initialValue, true);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableEightWith(ImageFlag initialValue, bool maskAdd) {
        return WithFlag(initialValue, (ImageFlag)8, maskAdd);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasEight(ImageFlag inValue) {
        return HasFlag(inValue, (ImageFlag)8);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableAll(ImageFlag initialValue) {
        return EnableAllWith(initialValue, true);
    }

    /// <summary>
    /// Adds bit-mask to initial value.
    /// </summary>
    internal static ImageFlag EnableAllWith(ImageFlag initialValue, bool maskAdd) {
        return WithFlag(initialValue, (ImageFlag)15, maskAdd);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasAll(ImageFlag inValue) {
        // True only when bits 1, 2, 4 and 8 are all set: 7 gives false, while 15 and 31 give true.
        return HasFlag(inValue, (ImageFlag)15);
    }

    /// <summary>
    /// Checks whether bit-mask is present in value.
    /// </summary>
    internal static bool HasFlag(ImageFlag inValue, ImageFlag maskValue) {
        // A multi-bit mask passes only when every one of its bits is present, not just any one.
        return (inValue & maskValue) == maskValue;
    }

    /// <summary>
    /// Adds bit-mask to initial value. 
    /// </summary>
    internal static ImageFlag WithFlag(ImageFlag initialValue, ImageFlag maskValue, bool maskAdd) {
        // OR is idempotent, so adding a flag that is already present changes nothing.
        return maskAdd ? initialValue | maskValue : initialValue;
    }
}
