/// <summary>
/// Exposes a getter and a setter for each side's float margin and BorderLine border, in left, top,
/// right, bottom order, giving sixteen members in all.
/// </summary>
internal interface IBorderLayout
{
    float GetMarginLeft();

    void SetMarginLeft(float p0);

    float GetMarginTop();

    void SetMarginTop(float p0);

    float GetMarginRight();

    void SetMarginRight(float p0);

    float GetMarginBottom();

    void SetMarginBottom(float p0);

    BorderLine GetLeftBorder();

    void SetLeftBorder(BorderLine p0);

    BorderLine GetTopBorder();

    void SetTopBorder(BorderLine p0);

    BorderLine GetRightBorder();

    void SetRightBorder(BorderLine p0);

    BorderLine GetBottomBorder();

    void SetBottomBorder(BorderLine p0);
}
