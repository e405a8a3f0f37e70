/// <summary>
/// Extends LazyBlock, built either from a processing context and font or from a codestream range
/// given by offset, length and count. It adds fields for a byte source, a list of byte chunks and a
/// table mapping strings to codes.
/// </summary>
internal class LzwCodec : LazyBlock
{
    private ByteSourceBase byteSource;
    private System.Collections.Generic.List<byte[]> chunks = new System.Collections.Generic.List<byte[]>();
    /// <summary>
    /// Maps string keys to unsigned 16-bit codes.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, ushort> codeTable = new System.Collections.Generic.Dictionary<string, ushort>();
    internal LzwCodec(ProcessingContext context, FontFile font)
        : base(context, font)
    {
    }

    internal LzwCodec(CodestreamSource source, uint offset, uint length, uint count)
        : base(source, offset, length, count)
    {
    }

    /// <summary>
    /// Named list type for table entries.
    /// </summary>
    internal sealed class TableEntryList : System.Collections.Generic.List<LzwCodec.TableEntry>
    {
        public TableEntryList()
        {
        }
    }

    private struct TableEntryListHolder
    {
        private LzwCodec.TableEntryList entries;

        public TableEntryListHolder(LzwCodec.TableEntryList entries)
        {
            this.entries = entries;
        }
    }

    /// <summary>
    /// Each entry pairs a one-byte code with an int start and an int length.
    /// </summary>
    internal struct TableEntry
    {
        public byte code;
        public int start;
        public int length;
    }
}
