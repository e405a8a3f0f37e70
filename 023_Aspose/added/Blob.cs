/// <summary>
/// Common base of the library's data items (a node of items, a holder of a stream); its subclasses carry
/// all their state and behaviour, and its callers use it only as the type that stands for any of them.
/// </summary>
internal abstract class Blob
{
}
