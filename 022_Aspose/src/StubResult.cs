/// <summary>
/// Sealed CurveSource subclass that adds no members or constructors.
/// </summary>
internal sealed class StubResult : CurveSource
{
}
