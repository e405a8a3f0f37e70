/// <summary>
/// Both methods return false whatever their input, and the image argument is ignored.
/// </summary>
internal static class FalsePredicates
{
    internal static bool IsNever(RasterImage2 image)
    {
        return false;
    }

    internal static bool IsNeverSet()
    {
        return false;
    }
}
