/*
 * A mutable vector of three floats that writes itself as one formatted text line.
 */
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class Vector32
{
    private float x;

    private float y;

    private float z;

    public Vector32(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float GetX()
    {
        return this.x;
    }

    public void SetX(float value)
    {
        this.x = value;
    }

    public float GetY()
    {
        return this.y;
    }

    public void SetY(float value)
    {
        this.y = value;
    }

    public float GetZ()
    {
        return this.z;
    }

    public void SetZ(float value)
    {
        this.z = value;
    }

    public void WriteVector(StreamWriter writer)
    {
        // Invariant culture keeps '.' as the decimal separator, so 1.5 is written the same way on
        // any locale.
        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, ResourceStrings2.GetString(-923463027), this.x, this.y, this.z));
    }
}
