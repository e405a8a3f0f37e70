/// <summary>
/// A KindBase whose Kind is always ShapeKind3.Line.
/// </summary>
internal sealed class KindProvider : KindBase
{
  internal override ShapeKind3 Kind() => ShapeKind3.Line;
}
