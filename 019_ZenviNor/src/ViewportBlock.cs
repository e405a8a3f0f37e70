/*
 * Wraps a byte array holding five big-endian 16-bit fields at offsets 0, 2, 4, 6 and 8: a
 * start/end pair, an anchor/extent pair and a zoom percentage. The constructor keeps the given
 * array, so GetData returns the same bytes the setters change. Each setter does nothing when the
 * value is unchanged. Otherwise it validates the value, writes two bytes in place and raises the
 * changed event. Handlers are added and removed with compare-and-swap loops, so concurrent
 * subscribers keep each other's changes.
 */
using System;
using System.Threading;

[StringValue]
internal sealed class ViewportBlock
{
    private byte[] data;
    private EventHandler changed;

    internal ViewportBlock(byte[] bytes)
    {
        data = bytes;
    }

    internal void AddChangedHandler(EventHandler handler)
    {
        // The loop retries until no other thread has replaced the delegate between reading it and
        // swapping in the combined one.
        var eventHandler = changed;
        while (true)
        {
            var eventHandler2 = eventHandler;
            var value = (EventHandler)Delegate.Combine(eventHandler2, handler);
            eventHandler = Interlocked.CompareExchange(ref changed, value, eventHandler2);
            if ((object)eventHandler != eventHandler2)
            {
                continue;
            }

            break;
        }
    }

    internal void RemoveChangedHandler(EventHandler handler)
    {
        // Uses the same retry loop as AddChangedHandler, but removes the handler instead of adding
        // it.
        var eventHandler = changed;
        while (true)
        {
            var eventHandler2 = eventHandler;
            Delegate value = Delegate.Remove(eventHandler2, handler);
            eventHandler = Interlocked.CompareExchange(ref changed, (EventHandler)value, eventHandler2);
            if ((object)eventHandler != eventHandler2)
            {
                continue;
            }

            break;
        }
    }

    public short GetStart()
    {
        return BigEndianConverter.ReadInt16BigEndian(data, 0);
    }

    /// <summary>
    /// Start must be within 0 to 255 and at least 2 below End. For example, with End 100 the
    /// largest allowed Start is 98, and 99 throws.
    /// </summary>
    public void SetStart(short value)
    {
        // An unchanged value skips validation and raises no event.
        if (value != GetStart())
        {
            ValidateByteRange(value);
            if (value > GetEnd() - 2)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923666662) + (GetEnd() - 2).ToString());
            }

            Array.Copy(BigEndianConverter.Int16ToBigEndianBytes(value), 0, data, 0, 2);
            RaiseChanged();
        }
    }

    public short GetEnd()
    {
        return BigEndianConverter.ReadInt16BigEndian(data, 2);
    }

    /// <summary>
    /// End must be within 0 to 255 and at least Start plus 2. For example, with Start 10, setting
    /// End to 11 throws. To move both values past the current pair, widen first: raise End before
    /// raising Start.
    /// </summary>
    public void SetEnd(short value)
    {
        if (value != GetEnd())
        {
            ValidateByteRange(value);
            if (value < GetStart() + 2)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923793187) + (GetStart() + 2) + ResourceStrings2.GetString(-923793262));
            }

            Array.Copy(BigEndianConverter.Int16ToBigEndianBytes(value), 0, data, 2, 2);
            RaiseChanged();
        }
    }

    /// <summary>
    /// The zoom is stored as a whole percentage, so a stored 125 reads back as 1.25.
    /// </summary>
    public float GetZoom()
    {
        return (float)GetZoomPercent() / 100f;
    }

    /// <summary>
    /// The 0.01 to 9.99 range matches the 1 to 999 percent range that SetZoomPercent enforces. The
    /// value is rounded to the nearest percent, so 1.234 is stored as 123.
    /// </summary>
    public void SetZoom(float value)
    {
        if (value < 0.01f || value > 9.99f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923793308));
        }

        SetZoomPercent((short)Math.Round(value * 100f));
    }

    public short GetAnchor()
    {
        return BigEndianConverter.ReadInt16BigEndian(data, 4);
    }

    /// <summary>
    /// Anchor and Extent follow the same rules as Start and End: each within 0 to 255, with a gap
    /// of at least 2 between them.
    /// </summary>
    public void SetAnchor(short value)
    {
        if (value != GetAnchor())
        {
            ValidateByteRange(value);
            if (value > GetExtent() - 2)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923793361) + (GetExtent() - 2));
            }

            Array.Copy(BigEndianConverter.Int16ToBigEndianBytes(value), 0, data, 4, 2);
            RaiseChanged();
        }
    }

    public short GetExtent()
    {
        return BigEndianConverter.ReadInt16BigEndian(data, 6);
    }

    public void SetExtent(short value)
    {
        if (value != GetExtent())
        {
            ValidateByteRange(value);
            if (value < GetAnchor() + 2)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923792927) + (GetAnchor() + 2) + ResourceStrings2.GetString(-923793262));
            }

            Array.Copy(BigEndianConverter.Int16ToBigEndianBytes(value), 0, data, 6, 2);
            RaiseChanged();
        }
    }

    internal short GetZoomPercent()
    {
        return BigEndianConverter.ReadInt16BigEndian(data, 8);
    }

    internal void SetZoomPercent(short value)
    {
        if (value != GetZoomPercent())
        {
            // Out-of-range values throw before any byte changes.
            if (value < 1 || value > 999)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923792987));
            }

            Array.Copy(BigEndianConverter.Int16ToBigEndianBytes(value), 0, data, 8, 2);
            RaiseChanged();
        }
    }

    internal byte[] GetData()
    {
        return data;
    }

    private void RaiseChanged()
    {
        // No event is raised when nothing is subscribed.
        changed?.Invoke(this, EventArgs.Empty);
    }

    private void ValidateByteRange(short value)
    {
        // Position fields must fit in one byte even though they are stored as 16-bit values.
        if (value < 0 || value > 255)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923793052));
        }
    }
}
