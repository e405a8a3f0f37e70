/// <summary>
/// Holds a label string and an ArrayValue owner behind plain getters and setters, and reports a
/// fixed key name obtained through StringDecoder.
/// </summary>
internal sealed class NamedEntry : NamedCloneable
{
    private string label;

    private ArrayValue owner;

    /// <summary>
    /// Gets type name string.
    /// </summary>
    /// <returns>String type name.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetKeyName()
    {
        // The key name is the same on every call and does not depend on the label or the owner.
        return StringDecoder.DecodeString(312942625);
    }

    public string GetLabel()
    {
        string result = label;

        return result;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public ArrayValue GetOwner()
    {
        ArrayValue result = owner;

        return result;
    }

    public void SetOwner(ArrayValue value)
    {
        owner = value;
    }
}
