/*
 * Extends a comment record with a comment type and a target id, and makes both part of equality
 * and hashing. Equals requires exactly the same runtime type, then defers to the base comparison
 * before checking the two added fields.
 */
using System.Text;

internal class RecordWithTarget : EmfCommentRecord
{
    // Fields
    private EmfCommentRecord.EmfCommentType commentType;
    private EmfCommentId target;

    // Instance constructors
    internal RecordWithTarget(EmfCommentRecord record)
        : base((FileCacheKey)record)
    {
        // Only the comment identifier is copied from the source record; type and target keep their
        // defaults until they are set.
        base.SetCommentIdentifier(record.GetCommentIdentifier());
    }

    // Methods
    internal EmfCommentRecord.EmfCommentType GetYcbKind()
    {
        return this.commentType;
    }

    internal void SetYcbKind(EmfCommentRecord.EmfCommentType value)
    {
        this.commentType = value;
    }

    internal EmfCommentId GetIlqTarget()
    {
        return this.target;
    }

    internal void SetIlqTarget(EmfCommentId value)
    {
        this.target = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923737935), base.ToString(), this.GetYcbKind(), this.GetIlqTarget());
    }

    protected bool IsEqualTo(RecordWithTarget other)
    {
        if (!base.IsEqualTo(other))
            return false;

        if (this.commentType != other.commentType)
            return false;

        return this.target == other.target;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        if (obj.GetType() != this.GetType())
            return false;

        return this.IsEqualTo((RecordWithTarget)obj);
    }
    public override int GetHashCode()
    {
        unchecked
        {
            int result = base.GetHashCode();

            // Each step multiplies the running hash by 397 and XORs in the next field; overflow
            // wraps inside unchecked.
            result = (result * 397) ^ (int)this.commentType;
            result = (result * 397) ^ (int)this.target;

            return result;
        }
    }
}
