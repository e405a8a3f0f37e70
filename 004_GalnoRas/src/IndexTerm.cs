/*
 * Identifies an indexed term by document, field and text, and carries an occurrence count and
 * positions as payload. Ordering, equality and hashing use only DocId, then FieldId, then Term.
 * Count and Positions never take part, so two entries for the same term with different counts
 * compare equal.
 */
using System;
using System.Diagnostics;

internal struct IndexTerm : IComparable<IndexTerm>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int DocId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int FieldId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly string Term;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int[] Positions;
    /// <summary>
    /// Positions is an array, so the copy shares the same array with its source rather than getting
    /// its own.
    /// </summary>
    public IndexTerm(IndexTerm a)
    {
        this.DocId = a.DocId;
        this.FieldId = a.FieldId;
        this.Term = a.Term;
        this.Count = a.Count;
        this.Positions = a.Positions;
    }

    public IndexTerm(int a, int b, string c, int l, int[] s)
    {
        this.DocId = a;
        this.FieldId = b;
        this.Term = c;
        this.Count = l;
        this.Positions = s;
    }

    /// <summary>
    /// Term is compared with string.CompareTo, which is culture-sensitive. Term must be non-null
    /// here and in GetHashCode, or a NullReferenceException is thrown.
    /// </summary>
    public int CompareTo(IndexTerm a)
    {
        int r = this.DocId;
        int h = r.CompareTo(a.DocId);
        if (h != 0)
        {
            return h;
        }
        r = this.FieldId;
        int i = r.CompareTo(a.FieldId);

        if (i != 0)
        {
            return i;
        }

        return this.Term.CompareTo(a.Term);
    }

    public override bool Equals(object a)
    {
        if (!(a is IndexTerm))
        {
            return false;
        }

        IndexTerm b = (IndexTerm)a;
        if (((this.DocId == b.DocId) && (this.FieldId == b.FieldId)) && (this.Term == b.Term))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// XORs the hashes of the same three fields that Equals compares, so equal terms hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return ((this.DocId.GetHashCode() ^ this.FieldId.GetHashCode()) ^ this.Term.GetHashCode());
    }

    /// <summary>
    /// Gives the same order as CompareTo: DocId 1 against DocId 2 is less, whatever the field or
    /// term.
    /// </summary>
    public static bool operator <(IndexTerm a, IndexTerm b)
    {
        if (a.DocId != b.DocId)
        {
            return (a.DocId < b.DocId);
        }
        if (a.FieldId != b.FieldId)
        {
            return (a.FieldId < b.FieldId);
        }
        return (a.Term.CompareTo(b.Term) < 0);
    }

    public static bool operator >(IndexTerm a, IndexTerm b)
    {
        if (a.DocId != b.DocId)
        {
            return (a.DocId > b.DocId);
        }
        if (a.FieldId != b.FieldId)
        {
            return (a.FieldId > b.FieldId);
        }
        return (a.Term.CompareTo(b.Term) > 0);
    }

    public static bool operator ==(IndexTerm a, IndexTerm b)
    {
        if ((a.DocId == b.DocId) && 
            (a.FieldId == b.FieldId) && 
            (a.Term == b.Term))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The exact negation of ==. It settles on the integer fields before it compares strings.
    /// </summary>
    public static bool operator !=(IndexTerm a, IndexTerm b)
    {
        if ((a.DocId != b.DocId) || 
            (a.FieldId != b.FieldId))
        {
            return true;
        }
        return a.Term != b.Term;
    }

    public override string ToString()
    {
        return ("DocId=" + this.DocId + ", FieldId=" + this.FieldId + ", Term='" + this.Term + "', Count=" + this.Count);
    }
}
