/// <summary>
/// Holds the decoded fields of one record, each behind a plain getter and setter: a frame, four
/// edge coordinates, a width and height value, several 32-bit values, a color-usage kind and an
/// image block. Value equality requires the same runtime type, the base's IsSameAs and equality of
/// every field, with the image compared by ImageBlock's content equality. The hash mixes the base
/// hash with every field using the multiplier 397.
/// </summary>
internal sealed class RecordState2 : ImageOptionsBase2
{
    private GridBox frame;
    private int left;
    private int top;
    private int right;
    private int bottom;
    private int widthValue;
    private int heightValue;
    private uint flags;
    private uint maskValue;
    private uint tag;
    private uint stamp;
    private DibColorUsage kind;
    private uint extra;
    private uint extraTwo;
    private ImageBlock image;

    internal GridBox GetFrame()
    {
        return this.frame;
    }

    internal void SetFrame(GridBox value)
    {
        this.frame = value;
    }

    internal int GetLeft()
    {
        return this.left;
    }

    internal void SetLeft(int value)
    {
        this.left = value;
    }

    internal int GetTop()
    {
        return this.top;
    }

    internal void SetTop(int value)
    {
        this.top = value;
    }

    internal int GetRight()
    {
        return this.right;
    }

    internal void SetRight(int value)
    {
        this.right = value;
    }

    internal int GetBottom()
    {
        return this.bottom;
    }

    internal void SetBottom(int value)
    {
        this.bottom = value;
    }

    internal int GetWidthValue()
    {
        return this.widthValue;
    }

    internal void SetWidthValue(int value)
    {
        this.widthValue = value;
    }

    internal int GetHeightValue()
    {
        return this.heightValue;
    }

    internal void SetHeightValue(int value)
    {
        this.heightValue = value;
    }

    internal uint GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(uint value)
    {
        this.flags = value;
    }

    internal uint GetMaskValue()
    {
        return this.maskValue;
    }

    internal void SetMaskValue(uint value)
    {
        this.maskValue = value;
    }

    internal uint GetTag()
    {
        return this.tag;
    }

    internal void SetTag(uint value)
    {
        this.tag = value;
    }

    internal uint GetStamp()
    {
        return this.stamp;
    }

    internal void SetStamp(uint value)
    {
        this.stamp = value;
    }

    internal DibColorUsage GetKind()
    {
        return this.kind;
    }

    internal void SetKind(DibColorUsage value)
    {
        this.kind = value;
    }

    internal uint GetExtra()
    {
        return this.extra;
    }

    internal void SetExtra(uint value)
    {
        this.extra = value;
    }

    internal uint GetExtraTwo()
    {
        return this.extraTwo;
    }

    internal void SetExtraTwo(uint value)
    {
        this.extraTwo = value;
    }

    internal ImageBlock GetImage()
    {
        return this.image;
    }

    /// <summary>
    /// Stores the given reference, so changing that block's arrays after this call changes this
    /// record's equality and hash.
    /// </summary>
    internal void SetImage(ImageBlock value)
    {
        this.image = value;
    }

    protected bool EqualsCore(RecordState2 other)
    {
        // frame and image go through static object.Equals, so two nulls count as equal while a
        // null never equals a non-null value.
        return IsSameAs(other) && Equals(this.frame, other.frame) && this.left == other.left &&
               this.top == other.top && this.right == other.right && this.bottom == other.bottom &&
               this.widthValue == other.widthValue && this.heightValue == other.heightValue &&
               this.flags == other.flags && this.maskValue == other.maskValue &&
               this.tag == other.tag && this.stamp == other.stamp && this.kind == other.kind &&
               this.extra == other.extra && this.extraTwo == other.extraTwo &&
               Equals(this.image, other.image);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // A different runtime type is unequal even when every field matches.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return EqualsCore((RecordState2) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // A null frame, like a null image below, contributes 0.
            var hashCode = base.GetHashCode() * 397 ^
                           (this.frame != null ? this.frame.GetHashCode() : 0);
            hashCode = (hashCode * 397 ^ this.left) * 397 ^ this.top;
            hashCode = (hashCode * 397 ^ this.right) * 397 ^ this.bottom;
            hashCode = (hashCode * 397 ^ this.widthValue) * 397 ^ this.heightValue;
            // The uint fields are reinterpreted bit for bit as int inside unchecked, so values
            // above int.MaxValue hash as negatives without throwing.
            hashCode = (hashCode * 397 ^ (int) this.flags) * 397 ^ (int) this.maskValue;
            hashCode = (hashCode * 397 ^ (int) this.tag) * 397 ^ (int) this.stamp;
            hashCode = (hashCode * 397 ^ (int) this.kind) * 397 ^ (int) this.extra;
            hashCode = hashCode * 397 ^ (int) this.extraTwo;
            return (hashCode * 397 ^ (this.image != null ? this.image.GetHashCode() : 0));
        }
    }
}
