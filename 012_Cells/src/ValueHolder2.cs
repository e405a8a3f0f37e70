using System;

internal sealed class ValueHolder2
{
    private string name;

    private object storedValue;

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public string GetText()
    {
        return this.name;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="text">The name.</param>
    public void SetText(string text)
    {
        this.name = text;
    }

    /// <summary>
    /// This property is obsolete.
    /// </summary>
    [Obsolete("Use CustomProperty.Value property instead.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [InternalUse]
    public string LegacyValue
    {
        // This throws if no value has been set, because storedValue starts out null.
        get { return this.storedValue.ToString(); }
        set { this.storedValue = value; }
    }

    /// <summary>
    /// Gets the value as text.
    /// </summary>
    /// <returns>The value.</returns>
    public string GetValue()
    {
        return this.storedValue.ToString();
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="customValue">The value.</param>
    public void SetValue(string customValue)
    {
        this.storedValue = customValue;
    }

    /// <summary>
    /// Copies both fields by reference from the source holder.
    /// </summary>
    internal void CopyFrom(ValueHolder2 prop)
    {
        this.name = prop.name;
        this.storedValue = prop.storedValue;
    }
}
