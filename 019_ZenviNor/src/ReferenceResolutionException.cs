/*
 * Carries the location of a failure, taken from the source it was raised on. The constructor takes
 * the error code from the source's length, then fills the entry, line and start/end range
 * according to which interfaces the source implements. Object tables are resolved through
 * ResolveSource. GetLineNumberValue later chooses the line by the same source kinds, and setters
 * let callers adjust any field.
 */
using System;

internal class ReferenceResolutionException : Exception
{
    [NonSerialized]
    protected ICounterState source;

    protected int errorCode;

    protected IIdentityProperties entry;

    protected object key;

    protected int lineNumber;

    protected int startIndex;

    protected int endIndex;

    /// <summary>
    /// Set only when ResolveSource had to borrow the range from an earlier row.
    /// </summary>
    internal bool isResolved;

    internal ReferenceResolutionException(string a, Exception b, ICounterState c)
        : base(a, b)
    {
        source = c;
        errorCode = c.GetLength();
        // This check is not exclusive with the ones below, so a source that is also a raster
        // surface has this range overwritten.
        if (c is IItemSet itemSet)
        {
            entry = itemSet.GetItemAt(1);
            startIndex = entry.GetPosition();
            endIndex = entry.GetRevision();
        }

        if (c is IObjectTable)
        {
            ResolveSource(c);
        }
        else if (c is IRasterSurface rasterSurface)
        {
            // The return value of Advance(1) becomes the line number.
            lineNumber = c.Advance(1);
            startIndex = rasterSurface.GetPosition();
            endIndex = rasterSurface.GetHeight();
        }
        else
        {
            lineNumber = c.Advance(1);
        }
    }

    internal ICounterState GetSource()
    {
        return source;
    }

    internal void SetSource(ICounterState a)
    {
        source = a;
    }

    internal int GetErrorCode()
    {
        return errorCode;
    }

    internal void SetErrorCode(int a)
    {
        errorCode = a;
    }

    internal IIdentityProperties GetEntry()
    {
        return entry;
    }

    internal void SetEntry(IIdentityProperties a)
    {
        entry = a;
    }

    internal object GetKey()
    {
        return key;
    }

    internal void SetKey(object a)
    {
        key = a;
    }

    internal int GetLineNumber()
    {
        return lineNumber;
    }

    internal void SetLineNumber(int a)
    {
        lineNumber = a;
    }

    internal int GetEndIndex()
    {
        return endIndex;
    }

    internal void SetEndIndex(int a)
    {
        endIndex = a;
    }

    internal int GetStartIndex()
    {
        return startIndex;
    }

    internal void SetStartIndex(int a)
    {
        startIndex = a;
    }

    /// <summary>
    /// Item sets report the entry's id, and object tables report the accessor's length for the
    /// resolved key. Every other source returns the stored line number.
    /// </summary>
    public virtual int GetLineNumberValue()
    {
        if (source is IItemSet)
        {
            return entry.GetId();
        }

        if (source is IObjectTable)
        {
            return ((IObjectTable)source).GetRows().GetLength(key);
        }

        return lineNumber;
    }

    /// <summary>
    /// Row 1 becomes the key. When its identity has no positive position, rows -1, -2 and onward
    /// are scanned until one has a positive position or GetRow returns null. For example, row -1 at
    /// position 0 and row -2 at 12 give start 12 and set isResolved. If nothing is found, the range
    /// keeps its earlier values.
    /// </summary>
    protected void ResolveSource(ICounterState a)
    {
        IObjectTable objectTable = (IObjectTable)a;
        key = objectTable.GetRow(1);
        IDynamicAccessor accessor = objectTable.GetRows();
        IIdentityProperties identity = accessor.GetKind(key);
        if (identity != null)
        {
            // The entry stays the key's own identity even when the range comes from an earlier
            // row.
            entry = identity;
            if (identity.GetPosition() <= 0)
            {
                int num = -1;
                object obj = objectTable.GetRow(num);
                while (obj != null)
                {
                    IIdentityProperties previous = accessor.GetKind(obj);
                    if (previous != null && previous.GetPosition() > 0)
                    {
                        startIndex = previous.GetPosition();
                        endIndex = previous.GetRevision();
                        isResolved = true;
                        break;
                    }

                    num--;
                    obj = objectTable.GetRow(num);
                }
            }
            else
            {
                startIndex = identity.GetPosition();
                endIndex = identity.GetRevision();
            }
        }
        else if (key is IDataTable)
        {
            // A data-table key supplies its position and column count as the range.
            startIndex = ((IDataTable)key).GetPosition();
            endIndex = ((IDataTable)key).GetColumnCount();
            if (key is ChainLink)
            {
                entry = ((ChainLink)key).GetInner();
            }
        }
        else
        {
            int n = accessor.GetLength(key);
            string s = accessor.GetName(key);
            // With no identity or table, an entry is synthesized from the key's length and name.
            entry = new ReferenceEntry(n, s);
        }
    }
}
