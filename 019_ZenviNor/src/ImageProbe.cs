/*
 * Accepts any non-empty string as a valid name and stores it as the font name, which GetFontName
 * reads back. Null or empty input returns false and leaves the stored name unchanged.
 */
using System;

internal sealed class ImageProbe : NameValidator
{
    private string fontName;

    internal string GetFontName()
    {
        return this.fontName;
    }

    private void SetFontName(string value)
    {
        this.fontName = value;
    }

    internal override bool IsValidName(string transformString)
    {
        try
        {
            if (string.IsNullOrEmpty(transformString))
            {
                return false;
            }

            this.SetFontName(transformString);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
