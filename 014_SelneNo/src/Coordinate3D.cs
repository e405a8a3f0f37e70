/// <summary>
/// Holds three float components that are set once in the constructor and read back through getters,
/// and passes a fixed kind value to its ResourceHolder base.
/// </summary>
internal sealed class Coordinate3D : ResourceHolder
{
    private readonly float x;
    private readonly float y;
    private readonly float z;

    public Coordinate3D(float x, float y, float z) : base(ValueKind2.ExtCreatePen)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }


    public float GetX()
    {
        return x;
    }


    public float GetY()
    {
        return y;
    }


    public float GetZ()
    {
        return z;
    }

    public override string ToString()
    {
        // Formats the three getter values with CssMeasure's format provider and a format string
        // from the string table.
        return string.Format(CssMeasure.FormatProvider, StringTable.GetString(1523001219), GetX(), GetY(), GetZ());
    }
}
