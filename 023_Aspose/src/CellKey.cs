/// <summary>
/// Row-and-column cell key that equals another only when both have the same runtime type, row and
/// column. The hash is row times 397 XORed with column, so row 1, column 2 gives 399.
/// </summary>
internal sealed class CellKey : Metadata
{
    private int row;
    private int column;

    internal int Row() => row;
    internal void Row(int value) => row = value;
    internal int Column() => column;
    internal void Column(int value) => column = value;

    protected bool IsSameKey(CellKey obj) => Row() == obj.Row() && Column() == obj.Column();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return IsSameKey((CellKey)obj);
    }

    public override int GetHashCode() => Row() * 397 ^ Column();

    internal override int GetKind() => 8;
}
