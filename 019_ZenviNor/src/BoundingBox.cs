/// <summary>
/// Box described by two corner vectors, Min and Max, held as plain mutable fields.
/// </summary>
struct BoundingBox
{
    public ZenviNor.Vector3F Min;

    public ZenviNor.Vector3F Max;
}
