/// <summary>
/// Maps an integer code to a kind plus offset and back: 0, 1 and 2 give Cross, Diagonal and Azimuth
/// with offset 0, 3 through 132 give Pct with offset value − 3 (50 gives 47), and any other value
/// gives Shade with offset value − 256. ToInt reverses this, and a kind outside those five, such as
/// Empty from the default constructor, returns the bare offset.
/// </summary>
internal sealed class ValueIndex
{
    private readonly ValueKind3 kind;

    private readonly int offset;

    internal ValueIndex() : this(ValueKind3.Empty, 0)
    {
    }

    internal ValueIndex(ValueKind3 kind, int offset)
    {
        this.kind = kind;
        this.offset = offset;
    }

    internal ValueIndex(int value)
    {
        this.offset = 0;
        switch (value)
        {
            case 0:
                this.kind = ValueKind3.Cross;
                return;
            case 1:
                this.kind = ValueKind3.Diagonal;
                return;
            case 2:
                this.kind = ValueKind3.Azimuth;
                return;
            default:
                if (value >= 3 && value <= 132)
                {
                    this.kind = ValueKind3.Pct;
                    this.offset = value - 3;
                    return;
                }
                // Negative codes and codes 133 to 255 also land here with a negative offset, e.g.
                // 200 gives Shade with offset −56, which ToInt turns back into 200.
                this.kind = ValueKind3.Shade;
                this.offset = value - 256;
                return;
        }
    }

    internal int ToInt()
    {
        switch (this.kind)
        {
            case ValueKind3.Cross:
                return 0;
            case ValueKind3.Diagonal:
                return 1;
            case ValueKind3.Azimuth:
                return 2;
            case ValueKind3.Pct:
                return 3 + this.offset;
            case ValueKind3.Shade:
                return 256 + this.offset;
            default:
                return this.offset;
        }
    }

    internal ValueKind3 GetKind()
    {
        return this.kind;
    }

    internal int GetOffset()
    {
        return this.offset;
    }
}
