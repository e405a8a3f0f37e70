/// <summary>
/// Reports false for every call, with no input to inspect.
/// </summary>
internal static class FalseValues
{
    public static bool IsUnsupported() => false;
}
