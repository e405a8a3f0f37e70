/// <summary>
/// Empty abstract base type that declares no members, state or behavior.
/// </summary>
internal abstract class BaseShapeHandler
{
}
