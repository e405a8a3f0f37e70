/*
 * Abstract base for IPathHolder styles whose identity is the value from GetPath; Equals and
 * GetHashCode both rely on it, and Resolve returns colors unchanged unless overridden.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal abstract class StyleBase : IPathHolder
{
    public abstract IPathHolder Copy();

    public abstract void SetProperty(string name, AttributeWriter2 attributeWriter);

    public abstract ScaleKind GetPath();

    protected StyleBase()
    {
    }

    public virtual ColorValue Resolve(ColorValue color)
    {
        return color;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        // After the same-reference shortcut, ArgumentGuard.byjo must accept this and obj before
        // the cast; otherwise the result is false.
        if (!ArgumentGuard.byjo(this, obj))
        {
            return false;
        }
        return ((StyleBase)obj).GetPath() == GetPath();
    }

    public override int GetHashCode()
    {
        return GetPath().GetHashCode();
    }
}
