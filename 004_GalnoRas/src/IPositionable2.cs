/// <summary>
/// Placed in a line layout at x and y with an alignment and a point handler. Its position, size and
/// ValidationResult anchor are also set separately.
/// </summary>
internal interface IPositionable2
{
    void Place(LineLayoutBase layout, IPointHandler handler, double x, double y, Alignment2 alignment);

    void SetPosition(double value);

    void SetSize(double value);

    double GetPosition();

    void SetAnchor(ValidationResult anchor);
}
