/// <summary>
/// An IEquatableLink that also exposes a string identifier.
/// </summary>
internal interface IIdentifierItem : IEquatableLink, System.IEquatable<IEquatableLink>
{
    string Identifier();
}
