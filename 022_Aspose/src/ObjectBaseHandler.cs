/// <summary>
/// Abstract subclass of ObjectBase that adds no members of its own.
/// </summary>
internal abstract class ObjectBaseHandler : ObjectBase
{
}
