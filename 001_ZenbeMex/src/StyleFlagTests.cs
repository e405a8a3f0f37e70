/// <summary>
/// Bit tests on MathElementContent flags; each method masks the value and compares the result with
/// zero.
/// </summary>
internal static class StyleFlagTests
{
    public static bool HasOutlineFlag(MathElementContent content)
    {
        return (content & MathElementContent.Outline) != 0;
    }

    public static bool HasFillFlag(MathElementContent content)
    {
        return (content & MathElementContent.Fill) != 0;
    }

    public static bool HasHiddenFlag(MathElementContent content)
    {
        return (content & MathElementContent.Hidden) != 0;
    }

    public static bool HasBorderFlag(MathElementContent content)
    {
        return (content & MathElementContent.Border) != 0;
    }

    public static bool LacksBorderFlag(MathElementContent content)
    {
        return (content & MathElementContent.Border) == 0;
    }

    /// <summary>
    /// True when Outline or Fill is set and Border is clear, so Outline alone without Border also
    /// passes.
    /// </summary>
    public static bool HasFillWithoutBorder(MathElementContent content)
    {
        return (content & (MathElementContent.Outline | MathElementContent.Fill)) != 0 && LacksBorderFlag(content);
    }

    public static bool HasShadowFlag(MathElementContent content)
    {
        return (content & MathElementContent.Shadow) != 0;
    }
}
