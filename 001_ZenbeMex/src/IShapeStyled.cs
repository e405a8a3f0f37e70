/// <summary>
/// Shape style values: default style, indents, opacity, miter limit, inset, fill and hidden checks,
/// enable and lock setters, and hide and show.
/// </summary>
internal interface IShapeStyled
{
    FormatCode GetDefaultStyle();

    float GetLeftIndent();

    void SetLeftIndent(float indent);

    float GetOpacity();

    void SetCurrentIndent(float indent);

    float GetMiterLimit();

    float GetInset();

    bool IsFilled();

    void SetIsEnabled(bool enabled);

    bool IsHidden();

    void SetIsLocked(bool locked);

    void Hide();

    void Show();
}
