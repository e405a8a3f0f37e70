/// <summary>
/// Sealed class holding a static SharedInstance reference and a static ge value.
/// </summary>
internal sealed class SharedInstance
{
    private static SharedInstance instance;
    private static ge current;
}
