/*
 * Reads the TIFF directory structure from a stream whose TIFF data starts at baseOffset. The byte
 * order is either passed in or detected from the stream at that offset. An IfdParser and the chain
 * of root directories are created on first use and cached, and setting or resetting the stream
 * discards both so they are rebuilt for the new stream. Field lookups search the root directories
 * in chain order. Data kept outside a tag entry is read by seeking to baseOffset plus the entry's
 * value, after range checks. Sub-directories come from secondary tags and can be validated against
 * the end offset of the directory.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;

internal sealed class TiffFile : ByteOrderedReader {
    private readonly long baseOffset;
    private readonly TiffHeaderInfo headerInfo;
    private IfdParser parser;
    private MetadataNode[] rootDirectories;

    public TiffFile(Stream stream, long baseOffset, ByteOrder byteOrder) : base(stream, ExifTagHelper.TextEncoding, byteOrder) {
        this.baseOffset = baseOffset;
        headerInfo = new TiffHeaderInfo(IsBigEndian());
    }

    /// <summary>
    /// Detection reads the stream at baseOffset before the base constructor runs, and headerInfo
    /// then follows whichever byte order the base class reports.
    /// </summary>
    public TiffFile(Stream stream, long baseOffset) : base(stream, ExifTagHelper.TextEncoding, ByteOrderDetector.Detect(stream, baseOffset)) {
        this.baseOffset = baseOffset;
        headerInfo = new TiffHeaderInfo(IsBigEndian());
    }

    public TiffHeaderInfo GetHeaderInfo() {
        return headerInfo;
    }

    public override void SetStream(Stream stream) {
        base.SetStream(stream);
        ClearCache();
    }

    public override void ResetStream() {
        base.ResetStream();
        ClearCache();
    }

    public MetadataNode[] GetRootDirectories() {
        if (rootDirectories == null) {
            // Only the first call reads the chain, and later calls return the cached array until
            // ClearCache runs.
            rootDirectories = GetParser().ReadIfdChain();
        }
        return rootDirectories;
    }

    public TiffTagReader FindEntry(uint offset) {
        return GetParser().ReadIfd(offset);
    }

    public RawTagEntry FindField(uint tagId, bool loadData) {
        RawTagEntry tag = FindTagInDirectories(GetRootDirectories(), tagId);
        // The data is loaded only for a tag that was found, and only when the caller asks; null
        // means no root directory holds the tag.
        if (tag != null & loadData) {
            LoadFieldData(tag);
        }
        return tag;
    }

    public void LoadFieldData(RawTagEntry tag) {
        if (tag.HasExternalData()) {
            // The stored value is relative to baseOffset: with baseOffset 12 and a stored value
            // 100, the read starts at stream position 112.
            long offset = baseOffset + ExifTagHelper.GetValue(tag, (ByteConverter)GetConverter());
            long length = (long)tag.GetByteLength();
            // Rejects negative positions or lengths, lengths that do not fit an array size, and
            // data past the stream's end. For example, with a stream length of 500, offset 112 and
            // length 400, 400 > 388, so this throws.
            if (offset < 0 || length < 0 || length > int.MaxValue || length > ActiveStream().Length - offset) {
                throw new GalnoRasMetadataException("Invalid tag data: " + tag.GetId().ToString());
            }
            ActiveStream().Seek(offset, SeekOrigin.Begin);
            byte[] data = new byte[(int)length];
            ActiveStream().Read(data, 0, data.Length);
            tag.SetExternalData(data);
        }
    }

    public TiffIfd GetSubDirectory(uint tagId, bool validate) {
        RawTagEntry tag = FindField(tagId, false);
        if (tag == null) {
            return null;
        }
        return ReadSubDirectory(tag, validate);
    }

    public long GetDirectoryEndOffset(INumericSource directory) {
        long endOffset = 0L;
        // For each tag, the data is loaded and the largest stream position seen is kept. A
        // directory with no tags gives 0.
        foreach (RawTagEntry tag in directory.GetValue().GetTags()) {
            LoadFieldData(tag);
            endOffset = Math.Max(endOffset, ActiveStream().Position);
        }
        return endOffset;
    }

    protected void OnWriteContext(TiffWriteContext context) {
    }

    private static RawTagEntry FindTagInDirectories(MetadataNode[] directories, uint tagId) {
        // The first directory in the chain that holds the tag wins, so a matching tag in any later
        // directory is not returned.
        foreach (MetadataNode directory in directories) {
            RawTagEntry tag = directory.GetValue().FindTag(tagId);
            if (tag != null) {
                return tag;
            }
        }
        return null;
    }

    private TiffIfd ReadSubDirectory(RawTagEntry tag, bool validate) {
        // Only a secondary tag can point to a sub-directory; any other tag fails this guard.
        Guard.ThrowIfFalse(tag.IsSecondaryTag(), "tag.IsPrivateIfd");
        TiffIfd directory = GetParser().ReadTagEntry(null, tag);
        // With validation on, the furthest position reached while loading the tags' data must not
        // exceed baseOffset plus the directory's end, or the sub-directory is rejected.
        if (validate && GetDirectoryEndOffset(directory) > baseOffset + (long)directory.GetEnd()) {
            throw new GalnoRasMetadataException("Invalid SubIfd: " + tag.GetId().ToString());
        }
        return directory;
    }

    private IfdParser GetParser() {
        if (parser == null) {
            // The parser captures the current stream, so it must be dropped whenever the stream
            // changes.
            parser = new IfdParser(baseOffset, ActiveStream(), GetConverter());
        }
        return parser;
    }

    private void ClearCache() {
        parser = null;
        rootDirectories = null;
    }
}
