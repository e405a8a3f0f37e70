/// <summary>
/// Marks a drawing object that owns a handle; the implementers share no called member beyond their other interfaces.
/// </summary>
[Tag]
internal interface ICadHandleOwner
{
}
