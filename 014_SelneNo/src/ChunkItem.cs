/*
 * Holds an integer block id and an optional extra byte array, and writes them to a stream as a
 * four-byte big-endian id followed by the bytes.
 */
using SelneNo;

[Configuration(FormatKind.Generic)]
[Label]
internal sealed class ChunkItem : WmfObjectBase
{
    #region Fields

    [Serialized]
    private int blockId;

    [Serialized]
    private byte[] _blockExtraData;

    #endregion

    #region Constructors and Destructors

    [DefaultConstructor]
    private protected ChunkItem()
    {
    }

    public ChunkItem(PrefixedValue block, int blockId)
        : base(block)
    {
        this.blockId = blockId;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Returns the stored block id itself, not a length computed from the extra data.
    /// </summary>
    public override int GetPayloadSize()
    {
        return this.blockId;
    }

    public byte[] GetPayload()
    {
        return this._blockExtraData;
    }

    public void SetPayload(byte[] value)
    {
        this._blockExtraData = value;
    }

    /// <summary>
    /// Adds the extra data length to the base GetSize result; when no array is set only the base
    /// size counts, e.g. a base of 8 with 4 extra bytes gives 12.
    /// </summary>
    public override int GetMinPayloadSize()
    {
        int size = this.GetSize();
        if (this._blockExtraData != null)
        {
            size += this._blockExtraData.Length;
        }
        return size;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Writes the id before the extra data, so anything reading this output must take the four id
    /// bytes first.
    /// </summary>
    protected override void ReadPayload(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.blockId));
        stream.Write(this._blockExtraData);
    }

    #endregion
}
