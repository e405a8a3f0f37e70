using ZenviNor;

/// <summary>
/// The size conversion helper class.
/// </summary>
internal static class SizeConverter
{
    /// <summary>
    /// Converts a size to a floating point pair.
    /// </summary>
    /// <param name="size">The size to convert.</param>
    public static FloatPoint ToSizeF(this Size size) => new FloatPoint(size.Width, size.Height);
}
