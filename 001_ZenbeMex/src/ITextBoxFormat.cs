/*
 * Reports text box wrap mode, layout flow, visibility, markup language and a float margin.
 */
using ZenbeMex.Drawing;

internal interface ITextBoxFormat
{
    TextBoxWrapMode WrapMode();

    LayoutFlow Flow();

    bool Visible();

    ShapeMarkupLanguage MarkupLanguage();

    float Margin();
}
