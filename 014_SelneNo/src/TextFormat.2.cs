/// <summary>
/// Holds a column index, row index and float weight, with equality over all three fields. Equals
/// requires the same runtime type and compares weights with float.Equals, and GetHashCode mixes the
/// same three fields, so equal instances hash alike; because the fields are settable, an instance
/// used as a hash key must not change while stored.
/// </summary>
internal sealed class TextFormat
{
    private int columnIndex;
    private int rowIndex;
    private float weight;

    public int GetColumnIndex()
    {
        return columnIndex;
    }

    public void SetColumnIndex(int value)
    {
        columnIndex = value;
    }

    public int GetRowIndex()
    {
        return rowIndex;
    }

    public void SetRowIndex(int value)
    {
        rowIndex = value;
    }

    public float GetWeight()
    {
        return weight;
    }

    public void SetWeight(float value)
    {
        weight = value;
    }

    protected bool IsEqualTo(TextFormat other)
    {
        if (GetColumnIndex() == other.GetColumnIndex() && GetRowIndex() == other.GetRowIndex())
        {
            // float.Equals treats two NaN weights as equal, unlike ==.
            return GetWeight().Equals(other.GetWeight());
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        // The exact-type check rejects every other type before the cast, so the cast cannot fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((TextFormat)obj);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than xor: column 1 and row 2 give (397 ^ 2) * 397 = 399 *
        // 397 = 158403, which is then xored with the weight's hash.
        return ((GetColumnIndex() * 397) ^ GetRowIndex()) * 397 ^ GetWeight().GetHashCode();
    }
}
