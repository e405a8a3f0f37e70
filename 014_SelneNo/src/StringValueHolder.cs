using System.Runtime.Serialization.Formatters;

internal sealed class StringValueHolder : ElementContainer
{
    private string value; /// <summary>
                          /// Gets the normalized value.
                          /// </summary>
                          /// <returns>Normalized value.</returns>
    public string GetText()
    {
        // The normalized result is stored back, so the prefix check runs on every read and the
        // field stays normalized.
        this.value = ByteOrderMarkHelper.EnsureBomPrefix(this.value);
        return this.value;
    }

    /// <summary>
    /// Sets the underlying value.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public void SetText(string value)
    {
        this.value = ByteOrderMarkHelper.EnsureBomPrefix(value); 
    }

    private object GetValueObject()
    {
        return GetText();
    }

    private void SetValueObject(object newValue)
    {
        // A non-string object throws InvalidCastException, while null passes the cast.
        SetText((string)newValue);
    }
}
