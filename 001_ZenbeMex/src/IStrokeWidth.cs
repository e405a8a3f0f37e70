/// <summary>
/// Width contract: Clear, plus a double get and set.
/// </summary>
internal interface IStrokeWidth
{
    void Clear();

    double Width();

    void SetWidth(double width);
}
