using System;

/// <summary>
/// Base for a raw image container that owns a source stream, a raw stream and a parsed package.
/// Derived types decide when the container is open and how an entry stream is created.
/// </summary>
internal abstract class Cr2RawContainer : IEntryStream, IDisposable
{
    #region Fields and properties


    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private System.IO.Stream stream;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private System.IO.Stream rawStream;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private GalnoRas.Metadata.Formats.Raw.Cr2.Cr2Package rawPackage;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private BinaryCodec codec;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private bool bigEndian;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private byte[] contents;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private uint bitsPerPixel;
    #endregion
    #region Methods

    public abstract bool GetIsOpen();
    protected abstract System.IO.Stream CreateStream();

    #endregion
    #region Ctors

    /// <summary>
    /// Both streams become owned by the container and are disposed together with it, so callers
    /// must not keep using them after Dispose.
    /// </summary>
    protected Cr2RawContainer(bool bigEndian, System.IO.Stream rawStream, System.IO.Stream stream, uint bitsPerPixel, GalnoRas.Metadata.Formats.Raw.Cr2.Cr2Package rawPackage)
    {
        this.SetBigEndian(bigEndian);
        this.SetBitsPerPixel(bitsPerPixel);
        this.SetStream(stream);
        this.SetRawStream(rawStream);
        this.SetRawPackage(rawPackage);
        // The codec takes the same bigEndian flag that is stored above, so reads through GetCodec
        // agree with IsBigEndian and GetByteOrder. Text is decoded as UTF-8.
        this.SetCodec(new BinaryCodec(System.Text.Encoding.UTF8, bigEndian));
    }

    #endregion

    /// <summary>
    /// Gets the source stream.
    /// </summary>
    protected System.IO.Stream GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Sets the source stream.
    /// </summary>
    protected void SetStream(System.IO.Stream value)
    {
        this.stream = value;
    }


    /// <summary>
    /// Gets the source binary file stream.
    /// </summary>
    protected System.IO.Stream GetRawStream()
    {
        return this.rawStream;
    }

    /// <summary>
    /// Sets the source binary file stream.
    /// </summary>
    protected void SetRawStream(System.IO.Stream value)
    {
        this.rawStream = value;
    }


    /// <summary>
    /// Gets the parsed info.
    /// </summary>
    protected GalnoRas.Metadata.Formats.Raw.Cr2.Cr2Package GetRawPackage()
    {
        return this.rawPackage;
    }

    /// <summary>
    /// Sets the parsed info.
    /// </summary>
    private void SetRawPackage(GalnoRas.Metadata.Formats.Raw.Cr2.Cr2Package value)
    {
        this.rawPackage = value;
    }


    /// <summary>
    /// Gets the binary codec.
    /// </summary>

    protected BinaryCodec GetCodec()
    {
        return this.codec;
    }

    /// <summary>
    /// Sets the binary codec.
    /// </summary>
    private void SetCodec(BinaryCodec value)
    {
        this.codec = value;
    }


    /// <summary>
    /// Gets a value indicating whether the data is big endian.
    /// </summary>
    /// <c>true</c> if big endian; otherwise, <c>false</c>.

    public bool IsBigEndian()
    {
        return this.bigEndian;
    }

    /// <summary>
    /// Sets whether the data is big endian.
    /// </summary>
    private void SetBigEndian(bool value)
    {
        this.bigEndian = value;
    }


    /// <summary>
    /// Gets the backing data.
    /// </summary>
    public byte[] GetContents()
    {
        return this.contents;
    }

    /// <summary>
    /// Sets the backing data.
    /// </summary>
    private void SetContents(byte[] value)
    {
        this.contents = value;
    }


    /// <summary>
    /// Gets the bits per pixel.
    /// </summary>
    public uint GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    /// <summary>
    /// Sets the bits per pixel.
    /// </summary>
    private void SetBitsPerPixel(uint value)
    {
        this.bitsPerPixel = value;
    }


    /// <summary>
    /// Gets the byte order.
    /// </summary>
    protected GalnoRas.Metadata.Common.ByteOrder GetByteOrder()
    {
        // A false flag always maps to little endian. There is no third state.
        if (this.IsBigEndian())
        {
            return GalnoRas.Metadata.Common.ByteOrder.BigEndian;
        }

        return GalnoRas.Metadata.Common.ByteOrder.LittleEndian;
    }

    /// <summary>
    /// Returns null rather than throwing when the container is not open, so callers must check for
    /// null.
    /// </summary>
    public System.IO.Stream GetOpenStream()
    {
        if (!this.GetIsOpen())
        {
            return null;
        }

        return this.OpenEntryStream();
    }

    #region Extensions

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Each call while open goes to CreateStream, so a new stream may be produced every time. The
    /// caller owns what is returned.
    /// </summary>
    public System.IO.Stream OpenEntryStream()
    {
        if (!this.GetIsOpen())
        {
            return null;
        }

        return this.CreateStream();
    }

    /// <summary>
    /// Only the managed path releases anything. The source stream is disposed first, then the raw
    /// stream.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.GetStream().Dispose();
            this.GetRawStream().Dispose();
        }
    }

    #endregion
}
