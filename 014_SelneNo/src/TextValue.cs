/// <summary>
/// Represents a name value.
/// </summary>
internal sealed class TextValue : ColorData
{
    private string stringValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextValue"/> class.
    /// </summary>
    /// <param name="stringValue">The string value.</param>
    public TextValue(string stringValue) : this(stringValue, (short)21)
    {
        this.stringValue = stringValue;
    }

    public TextValue(string stringValue, short typeFlags) : base(typeFlags)
    {
        this.stringValue = stringValue;
    }

    public static TextValue CreateDefault(string s)
    {
        return new TextValue(s);
    }

    public static TextValue CreateWithCode(string s)
    {
        return new TextValue(s, 23);
    }

    /// <summary>
    /// Returns the stored name.
    /// </summary>
    /// <returns>String value.</returns>
    public override string DisplayText()
    {
        return this.stringValue;
    }

    #region Private Methods

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    public override string Serialize()
    {
        return this.stringValue;
    }

    /// <summary>
    /// The value cannot be changed.
    /// </summary>
    /// <param name="value">The name.</param>
    public override void Deserialize(string value)
    {
        throw new StatusException((ushort)15);
    }

    /// <summary>
    /// Checks if the specified object is equal to the current instance.
    /// </summary>
    /// <param name="obj">The specified object.</param>
    /// <returns>The result of equality comparison.</returns>
    protected override bool EqualsCode(ValueCodeBase obj)
    {
        TextValue textValue = obj as TextValue;
        if (textValue == null)
        {
            return false;
        }

        if (ReferenceEquals(this, textValue))
        {
            return true;
        }

        return this.GetCode().Equals(textValue.GetCode()) && this.stringValue.Equals(textValue.stringValue);
    }
    #endregion
}
