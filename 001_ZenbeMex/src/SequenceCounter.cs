/*
 * Issues increasing sequence numbers from a counter and carries settings fixed at construction: a
 * size limit, a reader, start and end offsets, and a ReplayWindow. Every read or write of the
 * counter happens under lock(this), so NextSequence, GetCurrentValue and SetCurrentValue can be
 * mixed across threads. The other fields are read-only after construction.
 */
using System;

internal sealed class SequenceCounter
{
    private readonly int _maxSize;
    private readonly IBufferReader _source;
    private readonly int _startOffset;
    private readonly int _endOffset;
    private long _current;
    private readonly ReplayWindow _replayWindow = new ReplayWindow();

    internal SequenceCounter(int maxSize, IBufferReader source, int startOffset, int endOffset)
    {
        // Zero is accepted; only negative sizes are rejected, and the offsets are not checked.
        if (maxSize < 0)
        {
            throw new ArgumentException("Argument must be non-negative.", "decimalPlaces");
        }

        if (source == null)
        {
            throw new ArgumentNullException("animation can not be null");
        }

        _maxSize = maxSize;
        _source = source;
        _startOffset = startOffset;
        _endOffset = endOffset;
    }

    internal long NextSequence()
    {
        long value;
        lock (this)
        {
            // 281474976710656 is 2^48. Values 0 through 2^48 - 1 are issued, and after that each
            // call throws CodecException2 with code 80 without advancing the counter.
            if (_current >= 281474976710656L)
            {
                throw new CodecException2((short)80);
            }

            value = _current;
            _current = value + 1L;
        }
        return value;
    }

    internal IBufferReader GetSource()
    {
        return _source;
    }

    internal int GetMaxSize()
    {
        return _maxSize;
    }

    internal int GetStartOffset()
    {
        return _startOffset;
    }

    internal int GetEndOffset()
    {
        return _endOffset;
    }

    /// <summary>
    /// Returns the ReplayWindow created with this object; the counter's locking uses this object,
    /// not the window.
    /// </summary>
    internal ReplayWindow GetLock()
    {
        return _replayWindow;
    }

    internal long GetCurrentValue()
    {
        lock (this)
        {
            return _current;
        }
    }

    /// <summary>
    /// No range check: a value of 2^48 or more makes the next NextSequence throw, and a lower value
    /// lets numbers already issued come out again.
    /// </summary>
    internal void SetCurrentValue(long value)
    {
        lock (this)
        {
            _current = value;
        }
    }
}
