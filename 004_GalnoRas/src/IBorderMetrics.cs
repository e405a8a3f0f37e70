/// <summary>
/// Extends ComparisonStyle2 with get/set pairs for four double edge values and a line-style flag,
/// and redeclares Equals(object) for comparing instances.
/// </summary>
internal interface IBorderMetrics : ComparisonStyle2
{
    double GetTop();

    void SetTop(double value);

    double GetBottom();

    void SetBottom(double value);

    double GetLeft();

    void SetLeft(double value);

    double GetRight();

    void SetRight(double value);

    IFlag GetLineStyle();

    void SetLineStyle(IFlag value);

    bool Equals(object obj);
}
