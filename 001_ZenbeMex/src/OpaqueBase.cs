/// <summary>
/// Abstract base declaring nothing beyond a protected parameterless constructor.
/// </summary>
internal abstract class OpaqueBase
{
    protected OpaqueBase()
    {
    }
}
