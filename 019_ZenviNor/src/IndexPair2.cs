/// <summary>
/// Holds a row and column index pair with value equality. Two pairs are equal only if they have the
/// same runtime type, pass the base ctad check and have matching row and column. The hash mixes the
/// base hash with row and column using 397 as the multiplier, so equal pairs hash alike.
/// </summary>
internal sealed class IndexPair2 : ValueBase3
{
    private int row;

    private int column;

    internal int GetRow()
    {
        return row;
    }

    internal void SetRow(int a)
    {
        row = a;
    }

    internal int GetColumn()
    {
        return column;
    }

    internal void SetColumn(int a)
    {
        column = a;
    }

    protected bool EqualsCore(IndexPair2 a)
    {
        if (!ctad(a))
        {
            return false;
        }
        if (row != a.row)
        {
            return false;
        }
        return column == a.column;
    }

    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }
        if ((object)this == a)
        {
            return true;
        }
        if (a.GetType() != GetType())
        {
            return false;
        }
        return EqualsCore((IndexPair2)a);
    }

    public override int GetHashCode()
    {
        return ((base.GetHashCode() * 397 ^ row) * 397) ^ column;
    }
}
