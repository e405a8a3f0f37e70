/// <summary>
/// Abstract Record2 subclass whose constructor passes an inner Record2 to the base.
/// </summary>
internal abstract class ProxyBase : Record2
{
	internal ProxyBase(Record2 inner) : base(inner)
	{
	}
}
