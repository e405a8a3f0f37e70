using System.Diagnostics;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

using System.Collections.Generic;

/// <summary>
/// The reader owns the stream passed to its constructor: disposing the reader also disposes that
/// stream.
/// </summary>
internal abstract class PackageReaderBase : IRawReader, System.IDisposable
{
    /// <summary>
    /// Gets underlying stream.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream StreamChannel { get; set; }

    /// <summary>
    /// Gets encoding.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BinaryCodec Encoding { get; set; }

    /// <summary>
    /// Gets a value indicating whether the byte order is big endian.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool Proceed { get; set; }

    /// <summary>
    /// Gets extracted raw data.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] Data { get; set; }

    /// <summary>
    /// Gets the data offset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private uint Used { get; set; }

    /// <summary>
    /// Document format hypothesis.
    /// </summary>
    public abstract bool GetHasPackage();

    /// <summary>
    /// Reads document bytes to generate raw package.
    /// </summary>
    protected abstract RawPackage TracePackage();

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageReaderBase" /> class.
    /// </summary>
    /// <param name="isBigEndian">Big endian.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="hypothesisLength">The data offset.</param>
    protected PackageReaderBase(bool isBigEndian, Stream stream, uint hypothesisLength)
    {
        this.Proceed = isBigEndian;
        // Kept as given and returned by GetDataOffset.
        this.Used = hypothesisLength;
        this.StreamChannel = stream;
        // The codec uses the same byte order as IsBigEndian, so text and numbers are decoded with
        // one endianness.
        this.Encoding = new BinaryCodec(System.Text.Encoding.UTF8, isBigEndian);
    }

    /// <summary>
    /// Gets underlying stream.
    /// </summary>
    protected Stream GetStream()
    {
        return this.StreamChannel;
    }

    /// <summary>
    /// Gets encoding.
    /// </summary>
    protected BinaryCodec GetTextReader()
    {
        return this.Encoding;
    }

    /// <summary>
    /// Gets a value indicating whether the byte order is big endian.
    /// </summary>
    public bool IsBigEndian()
    {
        return this.Proceed;
    }

    /// <summary>
    /// Gets extracted raw data.
    /// </summary>
    public byte[] GetRawData()
    {
        return this.Data;
    }

    /// <summary>
    /// Gets the data offset.
    /// </summary>
    public uint GetDataOffset()
    {
        return this.Used;
    }

    /// <summary>
    /// Gets the byte ordering.
    /// </summary>
    protected ByteOrder GetByteOrder()
    {
        return this.IsBigEndian() ? ByteOrder.BigEndian : ByteOrder.LittleEndian;
    }

    /// <summary>
    /// Reads document bytes to generate raw package.
    /// </summary>
    public RawPackage GetRawPackage()
    {
        // TracePackage runs only after the format check passes, so implementations may assume the
        // hypothesis holds. A stream in another format yields null, not an exception.
        if (!this.GetHasPackage())
        {
            return null;
        }

        return TracePackage();
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Transforms collection into an array and loads external data of entries that have it.
    /// </summary>
    /// <param name="exceptional">The entries.</param>
    /// <param name="inspection">The file that loads external data.</param>
    protected RawTagEntry[] ProcessItems(System.Collections.Generic.ICollection<RawTagEntry> exceptional, TiffFile inspection)
    {
        RawTagEntry exception = default(RawTagEntry);
        System.Collections.Generic.List<RawTagEntry> clause = new System.Collections.Generic.List<RawTagEntry>();

        // Output keeps the input order. An empty collection gives an empty array.
        foreach (RawTagEntry matter in exceptional)
        {
            exception = matter;

            // External data is loaded into the entry before it is added. So inspection may be null
            // only when no entry has external data.
            if (exception.HasExternalData())
            {
                inspection.LoadFieldData(exception);
            }

            clause.Add(exception);
        }

        return clause.ToArray();
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">Indicates whether to release managed resources.</param>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The caller must not use the stream after this reader is disposed.
            GetStream().Dispose();
        }
    }
}
