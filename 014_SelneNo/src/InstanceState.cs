/*
 * Holds enabled and hidden flags, an order number and three sub-objects (definition, options,
 * layout), and gives every instance its own Guid that copying never carries over. The public
 * constructor starts from fresh sub-objects. The copy constructor and CopyFrom take their state
 * from another instance. Options and layout have private setters, so outside code can change them
 * only through their contents.
 */
using System;

internal class InstanceState
{
    private RenderFlags definition;
    private bool enabled;
    private bool hidden;
    private uint order;
    private ByteBufferHolder2 options;
    private LayoutInfo layout;
    private readonly Guid instanceId = Guid.NewGuid();

    public InstanceState()
    {
        SetOptions(new ByteBufferHolder2());
        SetLayout(new LayoutInfo());
        SetDefinition(new RenderFlags());
    }

    protected InstanceState(InstanceState other)
    {
        // A null source gives the same state as the public constructor: new sub-objects, enabled
        // and hidden false, and order 0.
        if (other == null)
        {
            SetOptions(new ByteBufferHolder2());
            SetLayout(new LayoutInfo());
            SetDefinition(new RenderFlags());
            return;
        }

        SetLayout(other.GetLayout());
        SetOptions(other.GetOptions());
        SetDefinition(other.GetDefinition());
        SetEnabled(other.GetEnabled());
        SetHidden(other.GetHidden());
        SetOrder(other.GetOrder());
    }

    public Guid GetInstanceId()
    {
        return instanceId;
    }

    public RenderFlags GetDefinition()
    {
        return definition;
    }

    public void SetDefinition(RenderFlags value)
    {
        definition = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool GetHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public uint GetOrder()
    {
        return order;
    }

    public void SetOrder(uint value)
    {
        order = value;
    }

    public ByteBufferHolder2 GetOptions()
    {
        return options;
    }

    private void SetOptions(ByteBufferHolder2 value)
    {
        options = value;
    }

    private LayoutInfo GetLayout()
    {
        return layout;
    }

    private void SetLayout(LayoutInfo value)
    {
        layout = value;
    }

    /// <summary>
    /// Unlike the copy constructor, this reads other with no null check. The definition object
    /// stays this instance's own and has other's definition copied into it.
    /// </summary>
    public void CopyFrom(InstanceState other)
    {
        SetHidden(other.GetHidden());
        SetEnabled(other.GetEnabled());
        SetLayout(other.GetLayout());
        SetOptions(other.GetOptions());
        SetOrder(other.GetOrder());
        GetDefinition().CopyFrom(other.GetDefinition());
        GetOptions().CopyFrom(other.GetOptions());
        GetLayout().CopyFrom(other.GetLayout());
    }
}
