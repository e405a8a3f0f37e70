/// <summary>
/// Arranges shape coordinates through a transform at an x, y point, with settable offset, spacing
/// and source.
/// </summary>
internal interface ILayoutSpacing
{
    void Arrange(IShapeCoordinates coordinates, IMatrixTransform transform, double x, double y, kem options);

    void SetOffset(double offset);

    void SetSpacing(double spacing);

    double GetOffset();

    void SetSource(dei source);
}
