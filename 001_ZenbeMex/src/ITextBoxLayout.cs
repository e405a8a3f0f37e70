/// <summary>
/// Text box layout queries: wrap mode, flow, auto-size, markup language and a float spacing.
/// </summary>
internal interface ITextBoxLayout
{
    ZenbeMex.Drawing.TextBoxWrapMode WrapMode();

    ZenbeMex.Drawing.LayoutFlow Flow();

    bool IsAutoSize();

    ZenbeMex.Drawing.ShapeMarkupLanguage MarkupLanguage();

    float Spacing();
}
