/*
 * Stores one border format for each of eight border types, all starting as BorderFormat2.Default,
 * and takes part in the structural hashing and equality of StructuralHashBase. Equals first asks
 * the base IsEqualTo and then compares the border arrays element by element. AppendHashFields
 * hashes the same array, so equal collections hash alike. The indexer setter calls ThrowIfHashed
 * before it writes, so a collection has to be filled before ComputeHash runs. For that reason
 * Clone builds its result with defaultBorders false and assigns every slot.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a collection of borders.
/// </summary>
internal sealed class BorderCollection3 : StructuralHashBase
{
    /// <summary>
    /// When defaultBorders is true the hash is computed at once over the eight default entries.
    /// When it is false the collection stays unhashed, so the indexer setter can still fill it.
    /// </summary>
    internal BorderCollection3(LayoutContext4 doc, bool defaultBorders) : base(doc)
    {
        if (defaultBorders)
            this.ComputeHash();
    }

    public override bool Equals(object o)
    {
        // Comparing with itself returns true before any other work is done.
        if (o == this)
            return true;
        // The base check runs first, and o is cast only after it passes; the cast then lets the
        // two arrays be compared.
        if (!this.IsEqualTo(o))
            return false;

        BorderCollection3 other = (BorderCollection3)o;
        return StructuralHashBase.ArraysEqual(borders, other.borders);
    }

    protected override void AppendHashFields()
    {
        // Only the border array feeds the hash, which matches the fields that Equals compares.
        this.AddArrayHash(borders);
    }

    /// <summary>
    /// Gets/sets a border object for the given BorderType type.
    /// </summary>
    [IndexerName("Borders")]
    internal BorderFormat2 this[ZenbeMex.BorderType type]
    {
        get
        {
            // The enum value is used directly as the array index, so only values 0 to 7 are valid.
            // Any other value throws IndexOutOfRangeException.
            return borders[(int) type];
        }

        set
        {
            // Runs before the slot is changed, so a collection that has already been hashed is not
            // altered behind its hash.
            ThrowIfHashed();
            borders[(int) type] = value;
        }
    }

    internal float GetBorderWidth(ZenbeMex.BorderType borderType)
    {
        // Takes the selected border's TotalWidth, converts it through UnitConverter4.doru and
        // narrows the result to float.
        return (float)UnitConverter4.doru(this[borderType].TotalWidth());
    }
    
    internal static BorderCollection3 Clone(BorderCollection3 source)
    {
        // The result shares the owner of the source and is created unhashed so that its eight
        // slots can be assigned. Each slot receives BorderFormat2.Clone of the source entry, not
        // the source entry itself.
        BorderCollection3 result = new BorderCollection3(source.GetOwner(), false);
        result[ZenbeMex.BorderType.Bottom] = BorderFormat2.Clone(source[ZenbeMex.BorderType.Bottom]);
        result[ZenbeMex.BorderType.Left] = BorderFormat2.Clone(source[ZenbeMex.BorderType.Left]);
        result[ZenbeMex.BorderType.Right] = BorderFormat2.Clone(source[ZenbeMex.BorderType.Right]);
        result[ZenbeMex.BorderType.Top] = BorderFormat2.Clone(source[ZenbeMex.BorderType.Top]);
        result[ZenbeMex.BorderType.Horizontal] = BorderFormat2.Clone(source[ZenbeMex.BorderType.Horizontal]);
        result[ZenbeMex.BorderType.Vertical] = BorderFormat2.Clone(source[ZenbeMex.BorderType.Vertical]);
        result[ZenbeMex.BorderType.DiagonalDown] = BorderFormat2.Clone(source[ZenbeMex.BorderType.DiagonalDown]);
        result[ZenbeMex.BorderType.DiagonalUp] = BorderFormat2.Clone(source[ZenbeMex.BorderType.DiagonalUp]);
        return result;
    }

    //Stores Border objects for each type of the BorderType.
    private readonly BorderFormat2[] borders = new BorderFormat2[]
    {
        BorderFormat2.Default, BorderFormat2.Default, BorderFormat2.Default, BorderFormat2.Default, BorderFormat2.Default, BorderFormat2.Default, BorderFormat2.Default, BorderFormat2.Default
    };
}
