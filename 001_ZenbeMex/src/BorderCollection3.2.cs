/*
 * Stores eight border lines indexed by border type, all starting as BorderLine.Empty, and feeds
 * them into the base class's hashing and equality. The setter calls ThrowIfHashed before each
 * change, and the constructor flag decides whether ComputeHash runs at once; Clone builds an
 * unhashed instance so it can fill every slot.
 */
using System.Runtime.CompilerServices;

internal sealed class BorderCollection3 : StyleRef2
{
    /// <summary>
    /// Slot index is the BorderType's numeric value, so that enum must map into 0 to 7.
    /// </summary>
    private readonly BorderLine[] borders = new BorderLine[]{BorderLine.Empty, BorderLine.Empty, BorderLine.Empty, BorderLine.Empty, BorderLine.Empty, BorderLine.Empty, BorderLine.Empty, BorderLine.Empty};

    /// <summary>
    /// Passing true for e hashes the borders at construction.
    /// </summary>
    internal BorderCollection3(MappingCaches d, bool e) : base(d)
    {
        if (e) this.ComputeHash();
    }

    /// <summary>
    /// The same instance is equal. Otherwise the base IsEqualTo check must pass before the cast,
    /// and then the eight lines are compared with ArrayEquals.
    /// </summary>
    public override bool Equals(object d)
    {
        if (d == this)
            return true;

        if (!this.IsEqualTo(d))
            return false;

        BorderCollection3 other = (BorderCollection3)d;
        return StyleRef2.ArrayEquals(borders, other.borders);
    }

    protected override void HashCoreFields()
    {
        this.HashArray(borders);
    }

    [IndexerName("Border")]
    internal BorderLine this[ZenbeMex.BorderType key]
    {
        get
        {
            return this.borders[(int)key];
        }
        set
        {
            this.ThrowIfHashed();
            this.borders[(int)key] = value;
        }
    }

    /// <summary>
    /// Returns the line width converted by UnitConverter.ToPoints, narrowed to float.
    /// </summary>
    internal float GetWidth(ZenbeMex.BorderType d)
    {
        return (float)UnitConverter.ToPoints(this[d].GetWidth());
    }

    /// <summary>
    /// Each slot is assigned through the setter with a BorderLine.Copy of the source line.
    /// </summary>
    internal static BorderCollection3 Clone(BorderCollection3 source)
    {
        BorderCollection3 result = new BorderCollection3(source.GetSource(), false);
        result[ZenbeMex.BorderType.Bottom] = BorderLine.Copy(source[ZenbeMex.BorderType.Bottom]);
        result[ZenbeMex.BorderType.Left] = BorderLine.Copy(source[ZenbeMex.BorderType.Left]);
        result[ZenbeMex.BorderType.Right] = BorderLine.Copy(source[ZenbeMex.BorderType.Right]);
        result[ZenbeMex.BorderType.Top] = BorderLine.Copy(source[ZenbeMex.BorderType.Top]);
        result[ZenbeMex.BorderType.Horizontal] = BorderLine.Copy(source[ZenbeMex.BorderType.Horizontal]);
        result[ZenbeMex.BorderType.Vertical] = BorderLine.Copy(source[ZenbeMex.BorderType.Vertical]);
        result[ZenbeMex.BorderType.DiagonalDown] = BorderLine.Copy(source[ZenbeMex.BorderType.DiagonalDown]);
        result[ZenbeMex.BorderType.DiagonalUp] = BorderLine.Copy(source[ZenbeMex.BorderType.DiagonalUp]);
        return result;
    }
}
