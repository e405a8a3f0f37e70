/*
 * Holds the mutable state of one metafile record: kind, handle, position, size, depth, a
 * completion flag and binary payloads keyed by id. RenderDone compares the inherited length field
 * with the kind, and the isComplete flag plays no part in that test. Payloads are only stored when
 * AddPayload is called.
 */
using System.Collections.Generic;

internal sealed class MetafileRecordState : EntityBase
{
    private short kind;
    private int handle;
    private short left;
    private short top;
    private int size;
    private byte depth;
    private bool isComplete;
    private Dictionary<int, byte[]> payloads;

    public override bool RenderDone()
    {
        return this.length == this.kind;
    }

    public short GetKind()
    {
        return this.kind;
    }

    public void SetKind(short value)
    {
        this.kind = value;
    }

    public int GetHandle()
    {
        return this.handle;
    }

    public void SetHandle(int value)
    {
        this.handle = value;
    }

    public short GetLeft()
    {
        return this.left;
    }

    public void SetLeft(short value)
    {
        this.left = value;
    }

    public short GetTop()
    {
        return this.top;
    }

    public void SetTop(short value)
    {
        this.top = value;
    }

    public int GetSize()
    {
        return this.size;
    }

    public void SetSize(int value)
    {
        this.size = value;
    }

    public byte GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(byte value)
    {
        this.depth = value;
    }

    public bool GetIsComplete()
    {
        return this.isComplete;
    }

    public void SetIsComplete(bool value)
    {
        this.isComplete = value;
    }

    /// <summary>
    /// Returns null until the first AddPayload call creates the dictionary.
    /// </summary>
    public IDictionary<int, byte[]> GetPayloads()
    {
        return this.payloads;
    }

    /// <summary>
    /// The dictionary is created on first use. Dictionary.Add throws ArgumentException for an id
    /// that is already present, so each id can be added only once.
    /// </summary>
    public void AddPayload(int id, byte[] data)
    {
        if (this.payloads == null)
        {
            this.payloads = new Dictionary<int, byte[]>();
        }
        this.payloads.Add(id, data);
    }
}
