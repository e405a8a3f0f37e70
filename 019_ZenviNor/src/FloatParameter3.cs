/// <summary>
/// Stores one float parameter. IndexOf parses it from a token, Accept pushes it into the document
/// state's render options, and ToString substitutes a four-digit rendering into a resource template
/// after a separator.
/// </summary>
internal sealed class FloatParameter3 : NumericFormatBase
{
    private float value;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797322);
    }

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float value)
    {
        this.value = value;
    }

    public override int IndexOf(string csvParam)
    {
        // The token's first two characters and last character are dropped. For example, "xx1.25y"
        // (length 7) keeps Substring(2, 4) = "1.25". Tokens shorter than 3 characters throw.
        string text = csvParam.Substring(2, csvParam.Length - 1 - 2);
        value = float.Parse(text, DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState data)
    {
        IRenderOptions options = data.GetContext();
        options.__nbbd5ca84955dd971e322fadf(value);
    }

    public override string ToString()
    {
        string formatted = FormatSingle(value, FourDigitFormat);
        return string.Concat(TextSeparator, ResourceStrings2.GetString(-922797316).Replace(ResourceStrings2.GetString(-923331296), formatted));
    }
}
