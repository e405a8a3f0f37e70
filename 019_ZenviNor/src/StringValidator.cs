/*
 * Accepts any non-empty name and remembers the last accepted one for GetValue.
 */
using System;

internal class StringValidator : NameValidator
{
    private string value;

    internal string GetValue()
    {
        return value;
    }

    private void SetValue(string newValue)
    {
        value = newValue;
    }

    internal override bool IsValidName(string name)
    {
        try
        {
            // Null or empty names return false and leave the stored value unchanged.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            SetValue(name);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }
}
