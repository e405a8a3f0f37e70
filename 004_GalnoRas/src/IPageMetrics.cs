using DraneZo;

internal interface IPageMetrics
{
    double Left();

    void SetLeft(double p0);

    double Top();

    void SetTop(double p0);

    double Right();

    void SetRight(double p0);

    double Bottom();

    void SetBottom(double p0);

    double Width();

    void SetWidth(double p0);

    double Height();

    void SetHeight(double p0);

    /// <summary>
    /// Rectangle here is DraneZo.Rectangle through the using directive, not System.Drawing.
    /// </summary>
    Rectangle Box();

    void SetBox(Rectangle p0);
}
