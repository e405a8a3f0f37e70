/// <summary>
/// Adds nothing to BlendBase; it only gives that base a sealed concrete type.
/// </summary>
internal sealed class EmptyOperation : BlendBase
{
}
