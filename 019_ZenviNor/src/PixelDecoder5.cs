/// <summary>
/// Decodes integer sample pages from a byte reader. ReadBlocks reads a transform header, may build
/// a resampling filter, and calls DecodeRow. DecodeRow reads raw or compressed ints into a cached
/// Int32 buffer, undoes signed deltas and lets the filter resample into the caller's page. For
/// sources below format version 20, ReadBlocks then narrows the ints into the output buffer's
/// element type. With no source or a newer version, ValidateIndices does that writing. The filter
/// field persists between calls.
/// </summary>
internal class PixelDecoder5 : ArrayStreamReader
{
    private ResamplerBase2 filter;

    protected override bool ReadBlocks(int[] page, ByteReader reader)
    {
        int length = page.Length;
        sbyte transformKind;
        reader.Read(out transformKind);
        // A transform byte of -2 reads no class byte and keeps whatever filter the previous call
        // left, which may be null.
        if (transformKind != (sbyte)-2)
        {
            sbyte classKind;
            reader.Read(out classKind);
            this.filter = this.CreateFilter((TransformKind)transformKind, (ClassKind)classKind);
        }
        if (this.filter != null && !this.CheckIndices(this.filter))
            return false;
        if (!this.DecodeRow(page, reader))
            return false;
        // Returns true without writing when there is no data source or its version is 20 or more;
        // older versions must also write the samples out.
        return this.GetDataSource() == null || this.GetDataSource().GetFormatVersion() >= 20 || this.WriteSamples(length);
    }

    protected virtual ResamplerBase2 CreateFilter(TransformKind method, ClassKind type)
    {
        // Only the Resampled class with a data source gets a filter; every other case returns
        // null, and DecodeRow then runs without one.
        return type == ClassKind.Resampled && this.GetDataSource() != null ? this.CreateResampler(method, this.GetIndex(), this.GetDataSource()) : (ResamplerBase2)null;
    }

    private ResamplerBase2 CreateResampler(TransformKind method, int pageIdx, BaseIdHandler metsImage) => this.CreateResampler(method, pageIdx, metsImage, (VectorOps)new CyclicRangeFilter());

    private ResamplerBase2 CreateResampler(
      TransformKind method,
      int pageIdx,
      BaseIdHandler metsImage,
      VectorOps imageLoadOptions)
    {
        DataAccessor byteTabSize = metsImage.GetAccessors().GetAccessor(pageIdx);
        // Delta sources first try the dedicated resampler. If Create returns null, or the mode is
        // not Delta, a ButterflyTransform over the page's accessor is used.
        if (metsImage.GetAccessMode() == AccessMode.Delta)
        {
            ResamplerBase2 resampler = ResamplerBase2.Create((BaseIdHandler)(DeltaRecordBase)metsImage, method, pageIdx, imageLoadOptions);
            if (resampler != null)
                return resampler;
        }
        return (ResamplerBase2)new ButterflyTransform(byteTabSize, imageLoadOptions);
    }

    private void AllocateBuffer(int pageCount, int scalne)
    {
        DataAccessor accessor = new DataAccessor();
        accessor.SetShape(this.currentBuffer.Shape());
        accessor.SetIndex(this.currentBuffer.Index());
        accessor.SetOwner(ArrayElementType.Int32);
        accessor.SetRowSize(scalne * NumericHelpers.GetElementSize(ArrayElementType.Int32));
        accessor.SetIndexMapEnabled(true);
        accessor.Allocate(pageCount);
        this.SetCachedBuffer(accessor);
    }

    protected virtual int GetChannelCount() => this.currentBuffer.Index();

    private IntView GetSampleView(int pageCount)
    {
        int bitsPerPixel = this.GetChannelCount();
        int sampleCount = pageCount * bitsPerPixel;
        if (bitsPerPixel <= 0)
            return (IntView)null;
        this.AllocateBuffer(pageCount, bitsPerPixel);
        // An allocation that holds no elements yields null, which DecodeRow treats as failure.
        if (this.SyncBuffer().GetCount() == 0)
            return (IntView)null;
        return this.WrapSamples(sampleCount);
    }

    /// <summary>
    /// Views the cached buffer as sampleCount ints, without allocating a new one.
    /// </summary>
    private IntView WrapSamples(int sampleCount) => IntView.Wrap(this.SyncBuffer().GetBuffer().GetBytes(), 0, sampleCount * 4);

    public virtual bool DecodeRow(int[] page, ByteReader reader)
    {
        int bitsPerPixel = this.GetChannelCount();
        int length = page.Length;
        // This is the total number of ints for the page: 5 entries with 3 channels give 15
        // samples.
        int sampleCount = length * bitsPerPixel;
        if (bitsPerPixel <= 0)
            return false;
        IntView pageBits = this.GetSampleView(length);
        if (pageBits == null)
            return false;
        byte encoding;
        if (!reader.Read(out encoding))
            return false;
        // A positive encoding byte means the ints are compressed and decoded as one block. Zero
        // means a reserved byte is skipped, then one plain int is read per view element.
        if ((int)encoding > 0)
        {
            if (!U3dIntegerDecoder.ReadIntArray(sampleCount, bitsPerPixel, reader, pageBits))
                return false;
        }
        else
        {
            byte reserved;
            if (!reader.Read(out reserved))
                return false;
            for (int index = 0; index < pageBits.GetLength(); ++index)
            {
                int value;
                if (!reader.Read(out value))
                    return false;
                pageBits[index] = value;
            }
        }
        // Delta decoding runs in place unless a filter is present and reports its source ready.
        if (this.filter == null || !this.filter.IsSourceReady())
            U3dIntegerDecoder.DecodeSignedDeltas(pageBits, pageBits);
        if (this.filter != null)
        {
            if (!this.filter.Contains(reader))
                return false;
            // The filter reads from and writes to the same view and fills the caller's page; if
            // either step fails, the row is aborted.
            if (!this.filter.TryResampleBounded(pageBits, pageBits, pageBits.GetLength(), bitsPerPixel, page))
                return false;
        }
        return true;
    }

    /// <summary>
    /// For a source below version 20 this returns true without writing, since ReadBlocks writes
    /// those; with no source or a newer version the samples are written here.
    /// </summary>
    public override bool ValidateIndices(int[] buffer) => this.dataSource != null && this.dataSource.GetFormatVersion() < 20 || this.WriteSamples(buffer.Length);

    protected virtual bool WriteSamples(int count)
    {
        // An unsupported element type returns false and nothing is written.
        switch (this.GetBuffer().Owner())
        {
            case ArrayElementType.Int8:
            case ArrayElementType.UINT8:
                this.WriteBytes(count);
                break;
            case ArrayElementType.Int16:
            case ArrayElementType.UINT16:
                this.WriteUInt16s(count);
                break;
            case ArrayElementType.Int32:
            case ArrayElementType.UINT32:
                this.WriteUInt32s(count);
                break;
            default:
                return false;
        }
        return true;
    }

    private void WriteBytes(int count)
    {
        int sampleCount = this.GetBuffer().Index() * count;
        IntView pageBits = this.WrapSamples(sampleCount);
        int offset = 0;
        for (int index = 0; index < sampleCount; ++index)
        {
            // Each int is cut to its low 8 bits, one byte per sample, so 300 is written as 44.
            this.GetBuffer().GetBuffer().Write(offset, (byte)pageBits[index]);
            ++offset;
        }
    }

    private void WriteUInt16s(int count)
    {
        int sampleCount = this.GetBuffer().Index() * count;
        IntView pageBits = this.WrapSamples(sampleCount);
        int offset = 0;
        for (int index = 0; index < sampleCount; ++index)
        {
            // Keeps the low 16 bits and advances two bytes per sample.
            this.GetBuffer().GetBuffer().Write(offset, (ushort)pageBits[index]);
            offset += 2;
        }
    }

    private void WriteUInt32s(int count)
    {
        int sampleCount = this.GetBuffer().Index() * count;
        IntView pageBits = this.WrapSamples(sampleCount);
        int offset = 0;
        for (int index = 0; index < sampleCount; ++index)
        {
            // Keeps all 32 bits read as unsigned, four bytes per sample, so -1 becomes 4294967295.
            this.GetBuffer().GetBuffer().Write(offset, (uint)pageBits[index]);
            offset += 4;
        }
    }
}
