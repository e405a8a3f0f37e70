internal sealed partial class ContainerView : NodeBase
{
    internal ContainerView(Container e)
    {
        this.host = e;
        // The slot is captured once here, so GetSlot keeps returning this value even if the
        // container's own value changes later.
        this.slot = e.cbln();
    }

    internal Container GetHost()
    {
        return host;
    }

    internal override int Depth
    {
        get
        {
            // Unlike the slot, depth is read from the host on every access.
            return GetHost().drzv;
        }
    }

    internal override int GetSlot()
    {
        return slot;
    }

    internal override bool IsActive
    {
        get
        {
            return GetHost().dsaa;
        }
    }
}
