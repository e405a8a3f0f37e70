/*
 * Models a width×height grid of fixed-size elements that carries one current value of type T0. The
 * grid is backed by a cached source and subscribes to that source's change event in the
 * constructor and whenever CurrentSource is set; ReleaseResources unsubscribes and disposes any
 * writer. SetValue stores a changed value and then does one of three things: nothing if the buffer
 * is empty, a direct refill of the backing data if there is no writer, or a call to Refresh.
 * CreateTempBuffer backs the grid with a temporary file that is deleted on close. FillWithValue
 * builds one row of repeated element bytes and writes it repeatedly until width × height ×
 * ElementSize bytes are covered.
 */
using System;

[Codec(MarkerKind.Fields)]
internal abstract class ValueBuffer<T0> : BitmapProvider, IHasSource, IBufferOwner
{
    [Exposed]
    private int width;
    [Exposed]
    private int height;
    private CachedObject source;
    /// <summary>
    /// Bytes per element, 4 by default. FillWithValue copies this many bytes from the value's
    /// BitConverter bytes, so it can be at most 4 for int values and 8 for long values.
    /// </summary>
    private readonly int elementSize;
    private T0 currentValue;
    private ColorProfile2 handle;

    protected abstract BufferWriter CreateWriter();

    public abstract void Refresh();

    protected abstract void OnSourceChanged(object sender, CountEventArgs e);

    public ValueBuffer(int width, int height, CachedObject data, int itemSize = 4)
    {
        this.width = width;
        this.height = height;
        source = data;

        source.d(new EventHandler<CountEventArgs>(OnSourceChanged));

        elementSize = itemSize;
    }

    /// <summary>
    /// This constructor sets no fields and subscribes to nothing, so width, height and elementSize
    /// stay 0 and source stays null.
    /// </summary>
    [Constructor]
    protected ValueBuffer()
    {
    }

    [Exposed]
    public int ElementSize
    {
        get
        {
            return elementSize;
        }
    }

    [Exposed]
    public T0 Value
    {
        get
        {
            return currentValue;
        }
        private set
        {
            currentValue = value;
        }
    }

    public int GetColumnCount()
    {
        return width;
    }

    public int GetRowCount()
    {
        return height;
    }

    public CachedObject GetSource()
    {
        return source;
    }

    /// <summary>
    /// The source can only change through CurrentSource; this method always throws.
    /// </summary>
    public void SetSource(CachedObject value)
    {
        throw new NotSupportedException();
    }

    [Exposed]
    public ColorProfile2 Handle
    {
        get
        {
            return handle;
        }
        set
        {
            handle = value;
        }
    }

    public override bool IsReady()
    {
        return true;
    }

    [Exposed]
    private CachedObject CurrentSource
    {
        get
        {
            return source;
        }
        set
        {
            source = value;
            source.d(new EventHandler<CountEventArgs>(OnSourceChanged));
        }
    }

    private long GetPixelCount()
    {
        return (long)this.GetColumnCount() * (long)this.GetRowCount();
    }

    /// <summary>
    /// CreateWriter is called again on each check; the buffer counts as empty only when it returns
    /// null and d() also returns null.
    /// </summary>
    public bool IsEmpty()
    {
        return CreateWriter() == null && this.d() == null;
    }

    public bool IsDefault()
    {
        T0 value = Value;

        // Compares through Equals with default(T0), which is 0 for int or long.
        return value.Equals(default(T0));
    }

    public void SetValue(T0 value)
    {
        // Setting an equal value returns early, so repeated sets never trigger a refill or
        // Refresh.
        if (value.Equals(Value))
        {
            return;
        }

        Value = value;

        // The value is kept even when the buffer is empty, so a later CreateTempBuffer fills with
        // it.
        if (this.IsEmpty())
        {
            return;
        }

        // With no writer the backing data is rewritten directly; otherwise the subclass's Refresh
        // handles the new value.
        if (CreateWriter() == null)
        {
            FillWithValue();

            return;
        }

        Refresh();
    }

    public override void t8iFd()
    {
    }

    protected override void ReadFrom(System.IO.Stream a)
    {
        throw new NotSupportedException();
    }

    protected override void ReleaseResources()
    {
        // Removes the same OnSourceChanged handler that was added; delegates with the same target
        // and method compare equal, so the removal matches.
        source.v(new EventHandler<CountEventArgs>(OnSourceChanged));

        var writer = CreateWriter();

        if (writer != null)
        {
            writer.Dispose();
        }

        base.ReleaseResources();
    }

    protected void CreateTempBuffer()
    {
        var path = BinaryHelpers.CreateTempFile();

        // The file is opened exclusively with a 16384-byte buffer, and DeleteOnClose removes it
        // from disk when the stream closes.
        var stream = new System.IO.FileStream(
            path,
            System.IO.FileMode.Create,
            System.IO.FileAccess.ReadWrite,
            System.IO.FileShare.None,
            16384,
            System.IO.FileOptions.DeleteOnClose);

        this.d(new DataSource(stream, true));

        // The new file is filled only when the current value differs from default(T0).
        if (!this.IsDefault())
        {
            FillWithValue();
        }
    }

    protected void CopyBufferTo(BufferWriter im, long offset)
    {
        var source = this.d().oziFd();

        // The stream is rewound so the copy starts from its first byte, whatever was read or
        // written before.
        source.Position = 0L;

        im.d(source, 0L, offset, 1048576);
    }

    protected bool ShouldSkip()
    {
        // A Restricted platform always skips, whatever the size.
        if (Platform2.jya() == PlatformKind2.Restricted)
        {
            return true;
        }

        // This product is computed as long so it cannot wrap; a byte count past the int maximum is
        // treated as too large to handle.
        return this.GetPixelCount() * this.ElementSize > int.MaxValue;
    }

    private void FillWithValue()
    {
        // Holds exactly one row: width elements of ElementSize bytes each.
        var data = new byte[this.ElementSize * width];

        var convertible = Value as IConvertible;

        // Only int and long values are turned into bytes; for any other T0 the row stays all
        // zeros.
        if (convertible is int)
        {
            int intValue = (int)convertible;

            Array.Copy(BitConverter.GetBytes(intValue), data, this.ElementSize);
        }
        else
        {
            convertible = Value as IConvertible;

            if (convertible is long)
            {
                long longValue = (long)convertible;

                Array.Copy(BitConverter.GetBytes(longValue), data, this.ElementSize);
            }
        }

        // Each copy takes an already filled prefix of the row and appends it at targetOffset,
        // which marks the end of the filled part. With width 4 and 4-byte elements (16 bytes), the
        // first copy sends 4 bytes to offset 4 and the second sends 8 bytes to offset 8, which
        // fills the row.
        var size = this.ElementSize;
        var targetOffset = this.ElementSize;
        var count = data.Length - this.ElementSize;

        while (count > 0)
        {
            Array.Copy(data, 0, data, targetOffset, Math.Min(size, count));
            targetOffset += size;
            count -= size;
            size += this.ElementSize;
        }

        var sink = this.d();
        var dataLength = this.GetPixelCount() * this.ElementSize;

        sink.oziFd(0L);

        // Whole rows are written until width × height × ElementSize bytes are covered. The total
        // is a whole number of rows, so the loop ends exactly at zero; for example, 4×3 elements
        // of 4 bytes take three 16-byte writes, 48 bytes in all.
        while (dataLength > 0L)
        {
            sink.oziFd(data, 0, data.Length);
            dataLength -= data.Length;
        }
    }
}
