/// <summary>
/// Base of the items an ObjectCollection2 holds (pairs, measures, transforms).
/// </summary>
internal abstract class ObjectItem
{
}
