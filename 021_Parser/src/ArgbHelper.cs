/// <summary>
/// Masks a packed ARGB int to its top 8 alpha bits, unshifted.
/// </summary>
internal static class ArgbHelper
{
    public static int GetAlphaComponent(int v)
    {
        return v & -16777216;
    }
}
