/// <summary>
/// Comment record holding a list of entries.
/// </summary>
internal sealed class EntityListRecord : EmfCommentRecord
{
    /// <summary>
    /// Kind of the record.
    /// </summary>
    private EmfCommentRecord.EmfCommentType kind;

    /// <summary>
    /// Entries.
    /// </summary>
    private PacketHeader3[] items;

    /// <summary>
    /// Create an object of class <see cref="EntityListRecord"/>.
    ///  Base constructor.
    /// </summary>
    internal EntityListRecord()
    {
        // A new record gets the EmfComment record type through SetBounds. Kind and items stay
        // unset until they are assigned.
        this.SetBounds(EmfRecordType.EmfComment);
    }

    /// <summary>
    /// Create an object of class <see cref="EntityListRecord"/> from a comment record.
    /// </summary>
    /// <param name="block">Comment record.</param>
    internal EntityListRecord(EmfCommentRecord block)
        : base((FileCacheKey)block)
    {
        // Only the comment identifier is copied from the source block. Kind and items are left for
        // the caller to assign.
        this.SetCommentIdentifier(block.GetCommentIdentifier());
    }

    internal EmfCommentRecord.EmfCommentType GetKind()
    {
        return this.kind;
    }

    internal void SetKind(EmfCommentRecord.EmfCommentType value)
    {
        this.kind = value;
    }

    internal PacketHeader3[] GetItems()
    {
        return this.items;
    }

    internal void SetItems(PacketHeader3[] value)
    {
        this.items = value;
    }

    /// <summary>
    /// The text starts with a blank line, then has one line per item. Items must be set, because
    /// iterating a null array throws.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder strBld = new System.Text.StringBuilder();
        strBld.AppendLine();
        foreach (PacketHeader3 binaryData in this.GetItems())
        {
            strBld.AppendLine(ResourceStrings2.GetString(-923309124) + binaryData.ToString());
        }
        return string.Format(ResourceStrings2.GetString(-923737864), base.ToString(), this.kind, strBld.ToString());
    }

    /// <summary>
    /// Updates the size of the record.
    /// </summary>
    internal void UpdateSize()
    {
        // The size is 4 plus the total size of each item, and the revision is that size plus 12.
        // For items of 8 and 16 bytes, the size is 28 and the revision is 40. Call this after
        // changing items, which must not be null.
        int size = 4;
        foreach (PacketHeader3 data in this.items)
            size += data.GetTotalSize();
        uint subSize = (uint)size;
        this.SetCommentIdentifier(subSize);
        this.SetRevision((int)this.GetCommentIdentifier() + 12);
    }

    /// <summary>
    /// Two records match only when the base fields, the kind and the items all compare equal. The
    /// items are compared through TextLayout2.ArraysEqual.
    /// </summary>
    protected bool IsSameContent(EntityListRecord other)
    {
        return base.IsEqualTo(other)
               && this.kind == other.kind
               && TextLayout2.ArraysEqual(this.items, other.items);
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
        // Equality requires the exact same runtime type, so a record is never equal to an object
        // of another type, even one with the same fields.
        return obj.GetType() == this.GetType() && this.IsSameContent((EntityListRecord)obj);
    }

    public override int GetHashCode()
    {
        // The hash combines the same three parts that Equals compares, multiplying by 397 between
        // them. Unchecked lets the products wrap on overflow instead of throwing.
        unchecked
        {
            var hashCode = base.GetHashCode() * 397;
            hashCode = (hashCode ^ (int)this.kind) * 397;
            hashCode = (hashCode ^ ArrayHelper.GetArrayHashCode(this.items));
            return hashCode;
        }
    }
}
