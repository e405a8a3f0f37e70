/*
 * Reads TIFF structures from a stream whose TIFF header starts at a given offset, so every data
 * offset stored in a tag is added to that header offset before seeking. The metadata reader and
 * the root directory array are created lazily and cached. Replacing or resetting the stream clears
 * both caches, so they are rebuilt against the current stream. Tag lookup searches the root
 * directories, LoadTagData fetches a tag's out-of-line bytes, and FindTagValue reads a tag as a
 * sub-IFD record. With validation on, that record is checked against the furthest data end reached
 * by its nested tags.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Image;

internal class TiffReader : ByteOrderedReader
{
    /// <summary>
    /// The base for every seek: a tag data offset of 200 with the header at 12 is read from stream
    /// position 212.
    /// </summary>
    private readonly long _tiffHeaderOffset;
    private readonly TiffTagConverter _tagConverter;
    private TiffMetadataReader _metadataReader;
    private TreeNode4[] _rootDirectories;

    public TiffReader(Stream stream, long tiffHeaderOffset, ByteOrder byteOrder)
        : base(stream, TiffTagUtils.DefaultEncoding, byteOrder)
    {
        this._tiffHeaderOffset = tiffHeaderOffset;
        this._tagConverter = new TiffTagConverter(IsBigEndian());
    }

    /// <summary>
    /// The byte order is read from the stream at the header offset before the base reader is built,
    /// so the converter's endianness matches the file.
    /// </summary>
    public TiffReader(Stream stream, long tiffHeaderOffset)
        : base(stream, TiffTagUtils.DefaultEncoding, TiffByteOrderReader.ReadByteOrder(stream, tiffHeaderOffset))
    {
        this._tiffHeaderOffset = tiffHeaderOffset;
        this._tagConverter = new TiffTagConverter(IsBigEndian());
    }

    /// <summary>
    /// Returns the tag converter created in the constructor, not a list of directories.
    /// </summary>
    public TiffTagConverter GetDirectories()
    {
        return this._tagConverter;
    }

    public override void SetStream(Stream stream)
    {
        base.SetStream(stream);
        // The cached metadata reader is bound to the previous stream, so it is dropped here along
        // with the directories read through it.
        ClearCache();
    }

    public override void ResetStream()
    {
        base.ResetStream();
        ClearCache();
    }

    /// <summary>
    /// The first call reads all IFDs. Later calls return the same array until the stream is set or
    /// reset.
    /// </summary>
    public TreeNode4[] GetRootDirectories()
    {
        if (this._rootDirectories == null)
        {
            this._rootDirectories = GetMetadataReader().ReadIfds();
        }

        return this._rootDirectories;
    }

    /// <summary>
    /// Not cached: each call reads the IFD at the given offset again.
    /// </summary>
    public IfdDirectory GetDirectory(uint offset)
    {
        return GetMetadataReader().ReadIfd(offset);
    }

    /// <summary>
    /// The first directory in root order that contains the ID supplies the tag. Its data is fetched
    /// only when loadData is true.
    /// </summary>
    public TiffTag2 FindTag(TiffTagID id, bool loadData)
    {
        TiffTag2 tag = FindTag(GetRootDirectories(), id);
        if (tag != null && loadData)
        {
            LoadTagData(tag);
        }

        return tag;
    }

    /// <summary>
    /// Tags without external data are left as they are. Otherwise the stream seeks to header offset
    /// plus the tag's integer value and reads exactly GetDataLength bytes. A short read throws
    /// EndOfStreamException. The stream is left just past the data, which ComputeMaxEnd relies on.
    /// </summary>
    public void LoadTagData(TiffTag2 tag)
    {
        if (tag.HasExternalData())
        {
            // move to a data offset
            ActiveStream().Seek(this._tiffHeaderOffset + TiffTagUtils.GetIntegerValue(tag, (ByteConverter)GetConverter()), SeekOrigin.Begin);
            // read data bytes
            byte[] data = new byte[(int)tag.GetDataLength()];
            if (StreamUtility.ReadFully(ActiveStream(), data) < data.Length)
            {
                throw new EndOfStreamException();
            }
            // set a data value
            tag.SetDataBytes(data);
        }
    }

    /// <summary>
    /// An absent tag gives null. The tag's external data is not loaded here.
    /// </summary>
    public ParsedRecord FindTagValue(TiffTagID id, bool validate)
    {
        TiffTag2 tag = this.FindTag(id, false);

        return tag == null
            ? null
            : ReadSubIfd(tag, validate);
    }

    /// <summary>
    /// The result is the largest stream position reached after loading each nested tag. Tags
    /// without external data leave the position wherever the previous step put it. For example,
    /// data ending at 500 and at 820 gives 820, and a record with no nested tags gives 0.
    /// </summary>
    public long ComputeMaxEnd(IRecordVisitor record)
    {
        long dataEnd = 0;

        foreach (TiffTag2 nestedTag in record.Owner().xze())
        {
            LoadTagData(nestedTag);

            // get maximum data offset value among all nested tags to compute the total length of TIFF content
            dataEnd = Math.Max(dataEnd, ActiveStream().Position);
        }

        return dataEnd;
    }

    protected void WriteDirectory(ValidatedArgumentItem item)
    {
        // Entries are written back to the active stream only when TryProtect succeeds for the
        // item. Otherwise nothing is written.
        RecordEncryptor entries = GetMetadataReader().ReadMetadata();
        if (entries.TryProtect(item, default(cu)))
        {
            TiffDirectoryWriter writer = new TiffDirectoryWriter(entries, ActiveStream(), GetConverter());
            writer.WriteAllEntries();
        }
    }

    private static TiffTag2 FindTag(TreeNode4[] directories, TiffTagID id)
    {
        foreach (TreeNode4 directory in directories)
        {
            TiffTag2 tag = directory.Owner().xze(id);
            if (tag != null) return tag;
        }

        return null;
    }

    private ParsedRecord ReadSubIfd(TiffTag2 tag, bool validate)
    {
        // Guard.ThrowIfFalse stops the read unless the tag passes IsAllowedTag.
        Guard.ThrowIfFalse(tag.IsAllowedTag(), "tag.IsPrivateIfd");

        ParsedRecord record = GetMetadataReader().ReadTagValue((TreeNode4)null, tag);

        // With the header at 12 and a record end position of 400, the limit is 412. A nested tag
        // whose data ends at 450 makes the sub-IFD invalid, and an exception is thrown.
        if (validate && this.ComputeMaxEnd((IRecordVisitor)record) > (this._tiffHeaderOffset + (long)record.GetEndPosition()))
        {
            throw new GalnoRasMetadataException("Invalid SubIfd: " + tag.GetTagId().ToString());
        }

        return record;
    }

    private TiffMetadataReader GetMetadataReader()
    {
        if (this._metadataReader == null)
        {
            // The reader captures the stream that is active when it is created, which is why
            // ClearCache must drop it when the stream changes.
            this._metadataReader = new TiffMetadataReader(this._tiffHeaderOffset, ActiveStream(), GetConverter());
        }

        return this._metadataReader;
    }

    private void ClearCache()
    {
        this._metadataReader = null;
        this._rootDirectories = null;
    }
}
