internal sealed partial class ResourceHandle : ManagedResource
{
    /// <summary>
    /// Holds the color through a PathAdapter. GetHandle returns this same instance, and Dispose
    /// disposes it.
    /// </summary>
    private PathAdapter fill;

    public ResourceHandle(Color2 color)
    {
        fill = new PathAdapter(color);
    }

    public Color2 GetInner()
    {
        return fill.GetPath();
    }

    public void SetInner(Color2 value)
    {
        fill.SetPath(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DisposableResource GetHandle()
    {
        return fill;
    }

    /// <summary>
    /// The clone's fill is whatever fill.GetValue() returns, cast to PathAdapter.
    /// </summary>
    public override object Clone()
    {
        var result = new ResourceHandle();
        result.fill = (PathAdapter)fill.GetValue();
        return result;
    }

    public override void Dispose()
    {
        fill.Dispose();
    }

    /// <summary>
    /// Static Equals treats two null fills as equal, which matches GetHashCode returning 0 for a
    /// null fill.
    /// </summary>
    private bool IsSameAs(ResourceHandle other)
    {
        return Equals(fill, other.fill);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj == this)
        {
            return true;
        }

        // Because the class is sealed, the is check admits only ResourceHandle itself.
        return obj is ResourceHandle && IsSameAs((ResourceHandle)obj);
    }

    public override int GetHashCode()
    {
        if (fill == null)
        {
            return 0;
        }
        return fill.GetHashCode();
    }   
}
