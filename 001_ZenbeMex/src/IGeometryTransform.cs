/// <summary>
/// Scale, skew and rotation setters, with getters for scale and skew, applied to shape coordinates
/// through a matrix by Apply or by TryApply, which returns a bool.
/// </summary>
internal interface IGeometryTransform {
    void Apply(IShapeCoordinates coordinates, IMatrixTransform matrix);
    bool TryApply(IShapeCoordinates coordinates, IMatrixTransform matrix);
    void SetScaleX(double value);
    void SetScaleY(double value);
    double GetScaleX();
    void SetSkewX(double value);
    double GetScaleY();
    void SetSkewY(double value);
    double GetSkewX();
    void SetRotation(double value);
    double GetSkewY();
}
