using System;

/// <summary>
/// Marks a member with the name it is looked up by.
/// </summary>
internal sealed class LookupNameAttribute : Attribute
{
    private string _value;

    /// <summary>
    /// The name is stored as given; null is not rejected.
    /// </summary>
    public LookupNameAttribute(string value)
    {
        SetAttributeValue(value);
    }

    public string GetAttributeValue()
    {
        return _value;
    }

    private void SetAttributeValue(string value)
    {
        _value = value;
    }
}
