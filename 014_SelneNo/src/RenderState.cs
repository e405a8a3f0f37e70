/*
 * Holds drawing state: a transform, clip and reverse flags, a flag word, a layout holder and a
 * byte buffer. Each instance gets its own Guid, including copies. The protected constructor takes
 * the other state's members through the setters, or the public defaults when given null. CopyFrom
 * takes the flags, buffer and layout from another state and has the current transform copy from
 * the other's.
 */
using System;

internal class RenderState
{
    /// <summary>
    /// Initialized per instance, so a copy never inherits the source's id.
    /// </summary>
    private readonly Guid instanceId = Guid.NewGuid();

    private RenderState8 transform;

    private bool isClipped;

    private bool isReversed;

    private uint flags;

    private ByteStateHolder layoutInfo;

    private ByteBuffer5 buffer;

    public RenderState()
    {
        SetLayoutInfo(new ByteStateHolder());
        SetBuffer(new ByteBuffer5());
        SetTransform(new RenderState8());
    }

    protected RenderState(RenderState other)
    {
        // A null source gives the same defaults as the public constructor, with both flags false
        // and flags zero.
        if (other == null)
        {
            SetLayoutInfo(new ByteStateHolder());
            SetBuffer(new ByteBuffer5());
            SetTransform(new RenderState8());
        }
        else
        {
            SetBuffer(other.GetBuffer());
            SetLayoutInfo(other.GetLayoutInfo());
            SetTransform(other.GetTransform());
            SetIsClipped(other.GetIsClipped());
            SetIsReversed(other.GetIsReversed());
            SetFlags(other.GetFlags());
        }
    }

    public Guid GetInstanceId()
    {
        return instanceId;
    }

    public RenderState8 GetTransform()
    {
        return transform;
    }

    public void SetTransform(RenderState8 value)
    {
        transform = value;
    }

    public bool GetIsClipped()
    {
        return isClipped;
    }

    public void SetIsClipped(bool value)
    {
        isClipped = value;
    }

    public bool GetIsReversed()
    {
        return isReversed;
    }

    public void SetIsReversed(bool value)
    {
        isReversed = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public ByteStateHolder GetLayoutInfo()
    {
        return layoutInfo;
    }

    /// <summary>
    /// Layout and buffer setters are private, so only the constructors and CopyFrom replace them.
    /// </summary>
    private void SetLayoutInfo(ByteStateHolder value)
    {
        layoutInfo = value;
    }

    private ByteBuffer5 GetBuffer()
    {
        return buffer;
    }

    private void SetBuffer(ByteBuffer5 value)
    {
        buffer = value;
    }

    /// <summary>
    /// The other state must not be null; unlike the copy constructor, there is no null branch.
    /// </summary>
    public void CopyFrom(RenderState other)
    {
        SetIsReversed(other.GetIsReversed());
        SetIsClipped(other.GetIsClipped());
        SetBuffer(other.GetBuffer());
        SetLayoutInfo(other.GetLayoutInfo());
        SetFlags(other.GetFlags());
        // The transform is not replaced. The current one's own CopyFrom is called with the other's
        // transform.
        GetTransform().CopyFrom(other.GetTransform());
        GetLayoutInfo().CopyFrom(other.GetLayoutInfo());
        GetBuffer().CopyFrom(other.GetBuffer());
    }
}
