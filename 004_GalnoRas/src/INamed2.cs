/// <summary>
/// Exposes a read-only string Name.
/// </summary>
internal interface INamed2
{
    string Name { get; }
}
