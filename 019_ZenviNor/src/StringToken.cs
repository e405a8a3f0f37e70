/// <summary>
/// Mutable string key whose equality and hash come from the wrapped value, so two tokens are equal
/// only when both are StringTokens with equal strings. Changing the value of a token used as a hash
/// key makes later lookups miss it. A null value makes GetHashCode throw.
/// </summary>
internal sealed class StringToken : EquatableKey
{
    public static StringToken EldeTix = new StringToken("CAD.IMAGE");

    private string value;

    public StringToken(string value)
    {
        this.value = value;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string newValue)
    {
        value = newValue;
    }

    public override string ToString()
    {
        return value;
    }

    public override bool Equals(object obj)
    {
        StringToken token = obj as StringToken;
        if ((object)token != null)
        {
            return value == token.value;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }
}
