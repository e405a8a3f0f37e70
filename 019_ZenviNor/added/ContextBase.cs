/// <summary>
/// Base of the small state holders a drawing context keeps (dimensions, buffers, fixed-point values).
/// </summary>
internal abstract class ContextBase
{
}
