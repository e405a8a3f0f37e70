/// <summary>
/// Structure that holds three float components.
/// </summary>
internal struct Vector32
{
    /// <summary>
    /// Readonly fields and readonly getters make the struct immutable. Calls on readonly copies
    /// therefore need no defensive copy. default(Vector32) is (0, 0, 0).
    /// </summary>
    private readonly float x;

    private readonly float y;

    private readonly float z;

    public Vector32(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Gets the first component.
    /// </summary>
    public readonly float GetX()
    {
        return x;
    }

    /// <summary>
    /// Gets the second component.
    /// </summary>
    public readonly float GetY()
    {
        return y;
    }

    /// <summary>
    /// Gets the third component.
    /// </summary>
    public readonly float GetZ()
    {
        return z;
    }

    /// <summary>
    /// Gets ToString output.
    /// </summary>
    /// <returns>String representation.</returns>
    public override string ToString()
    {
        // Invariant culture keeps the decimal separator as '.', whatever the current culture is.
        // The three components are joined with the same separator string, so (1.5, 2, -3) renders
        // "1.5", "2" and "-3" in that order.
        var components = new[]
        {
            GetX(),
            GetY(),
            GetZ()
        };

        return components[0].ToString(System.Globalization.CultureInfo.InvariantCulture) + StringDecoder.DecodeString(312690111)
                   + components[1].ToString(System.Globalization.CultureInfo.InvariantCulture) + StringDecoder.DecodeString(312690111)
                   + components[2].ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
