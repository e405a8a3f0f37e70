/// <summary>
/// A CSS identifier token whose text form is simply the component's name.
/// </summary>
internal sealed class IdentifierToken2 : NamedOwnedComponent
{
    public override CssTokenType Shape
    {
        get
        {
            return CssTokenType.IdentToken;
        }
    }

    public override string ToString()
    {
        return GetName();
    }
}
