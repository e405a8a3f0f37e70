using System;

sealed class TextValueHolder : NameValidator
{
    private string m_TagName;

    internal string GetText()
    {
        return m_TagName;
    }

    private void SetText( string value )
    {
        m_TagName = value;
    }

    /// <summary>
    /// Stores the value when it is not empty.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the value was stored.</returns>
    internal override bool IsValidName(string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            SetText(value);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
