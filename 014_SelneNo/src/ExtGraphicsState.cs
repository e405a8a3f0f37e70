/// <summary>
/// Holds two float factors, _ca and _CA, both starting at 1, and writes them as one resource block:
/// the entry header, a begin marker, a fixed name/value pair, then the two factors, then the end
/// marker and footer. When EnvironmentInfo.IsFlagSet is true, both factors are written as one fixed
/// StringTable string instead of the stored values. IsSameState compares both factors exactly and
/// is false for null. The XScale and YScale accessors read and write _ca and _CA directly.
/// </summary>
internal sealed class ExtGraphicsState : ContentBlock
{
    private float _ca = 1f;
    private float _CA = 1f;

    internal ExtGraphicsState(RenderContext3 doc)
        : base(doc)
    {
    }

    public override void WriteContent(IndexTableWriter visitor)
    {
        visitor.WriteEntry(this);
        visitor.WriteBeginBlock();
        visitor.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522555366));
        if (EnvironmentInfo.IsFlagSet())
        {
            visitor.WriteEntry(StringTable.GetString(1522555345), StringTable.GetString(1522883253));
            visitor.WriteEntry(StringTable.GetString(1522555355), StringTable.GetString(1522883253));
        }
        else
        {
            visitor.WriteEntry(StringTable.GetString(1522555345), _ca);
            visitor.WriteEntry(StringTable.GetString(1522555355), _CA);
        }
        visitor.WriteEndBlock();
        visitor.WriteFooter();
    }

    internal bool IsSameState(ExtGraphicsState extGState)
    {
        return (extGState != null && _ca == extGState._ca && _CA == extGState._CA);
    }

    internal override ResourceType ElementType
    {
        get
        {
            return ResourceType.ExtGState;
        }
    }

    internal float GetXScale()
    {
        return _ca;
    }

    internal void SetXScale(float value)
    {
        _ca = value;
    }

    internal float GetYScale()
    {
        return _CA;
    }

    internal void SetYScale(float value)
    {
        _CA = value;
    }
}
