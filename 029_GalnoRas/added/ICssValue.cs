/// <summary>
/// A CSS property value: the property it belongs to, whether it holds the default, and its CSS text.
/// </summary>
internal interface ICssValue
{
    CssProperty GetProperty();

    bool IsDefault();

    string GetCssText();
}
