internal sealed class NullTerminator : NumericFormatBase
{
    /// <summary>
    /// Always valid, and Accept writes nothing, so this element only adds its fixed name.
    /// </summary>
    public override bool IsValid()
    {
        return true;
    }

    public override string GetName()
    {
        return "1072";
    }

    /// <summary>
    /// Reads the property value
    /// </summary>
    /// <param name="property">Property value to read from</param>
    /// <returns>Always 0</returns>
    public override int IndexOf(string property)
    {
        return 0;
    }

    public override void Accept(IDocumentState list)
    {
    }

    public override string ToString()
    {
        return "1072";
    }
}
