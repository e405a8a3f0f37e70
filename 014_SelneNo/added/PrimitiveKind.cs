/// <summary>
/// Kinds of primitive value a record holds.
/// </summary>
internal enum PrimitiveKind
{
    Bitmap,
    Float,
    IDirectionInstruction,
    IFDIT_UNSIGNED,
    Matrix,
    PenWidth,
    Point,
    RotateByAngle,
    Vector3
}
