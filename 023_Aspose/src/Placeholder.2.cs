/// <summary>
/// Empty sealed class that carries only the Marker attribute.
/// </summary>
[Marker]
internal sealed class Placeholder
{
}
