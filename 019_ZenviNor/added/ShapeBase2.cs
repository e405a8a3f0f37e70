/// <summary>
/// Base of the small holders a shape record keeps (bounds, state, geometry parts).
/// </summary>
internal abstract class ShapeBase2
{
}
