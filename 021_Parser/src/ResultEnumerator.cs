using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class ResultEnumerator : IEnumerator<MetadataGroup>
{
    private ArchiveEntryBase source;
    private MetadataGroup current;

    public ResultEnumerator(ArchiveEntryBase source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844074510));
        }
        this.source = source;
    }

    public MetadataGroup Current
    {
        get { return this.current; }
    }

    object IEnumerator.Current
    {
        get { return Current; }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A null from the source ends enumeration. Current then keeps the last group.
    /// </summary>
    public bool MoveNext()
    {
        var group = this.source.ReadNext();
        if (group != null)
        {
            this.current = group;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reset does not rewind: it clears Current and reads one group from the source, discarding it.
    /// </summary>
    public void Reset()
    {
        this.current = null;
        this.source.ReadNext();
    }

    /// <summary>
    /// Sets source to null after disposing, so a second Dispose does nothing. MoveNext after that
    /// throws NullReferenceException.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing && this.source != null)
        {
            this.source.Dispose();
            this.source = null;
        }
    }
}
