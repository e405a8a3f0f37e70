/// <summary>
/// Single parameterless method that returns a PropertyBag2.
/// </summary>
internal interface IIdentityProvider
{
	PropertyBag2 GetIdentity();
}
