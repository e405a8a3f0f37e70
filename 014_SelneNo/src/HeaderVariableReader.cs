/*
 * Reads one run of group-coded attributes into fixed property holders in a set order, handing off
 * partway to a nested header state reader. Each holder consumes the current attribute only if its
 * group code matches, then pulls the next one from the iterator. This lets optional fields be
 * absent, but they must appear in this order. The constructor creates every holder and an empty
 * extras list, and the getters and setters expose them directly.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class HeaderVariableReader
{
    /// <summary>
    /// Can be replaced through SetHeaderState; ReadTags uses whichever instance is current when it
    /// reaches the Cad002 step.
    /// </summary>
    private HeaderStateStore headerState;

    public HeaderVariableReader()
    {
        // Dimension and Flag both use Cad001, so which one a Cad001 attribute fills depends only
        // on where it appears in the sequence ReadTags walks.
        Dimension = new StringProperty(CadGroupCode.Cad001);
        Position2 = new IntProperty(CadGroupCode.Cad090);
        Offset2 = new IntProperty(CadGroupCode.Cad091);
        Scale = new IntProperty(CadGroupCode.Cad092);
        Extras = new List<StringProperty>();
        Limit = new StringProperty(CadGroupCode.Cad331);
        Flag = new StringProperty(CadGroupCode.Cad001);
        Size2 = new IntProperty(CadGroupCode.Cad093);
        Comment = new StringProperty(CadGroupCode.Cad002);
        Owner = new StringProperty(CadGroupCode.Cad003);
        headerState = new HeaderStateStore();
    }

    public HeaderStateStore GetHeaderState()
    {
        return this.headerState;
    }

    public void SetHeaderState(HeaderStateStore value)
    {
        this.headerState = value;
    }

    public StringProperty GetDimension()
    {
        return this.Dimension;
    }

    public void SetDimension(StringProperty value)
    {
        this.Dimension = value;
    }

    public IntProperty GetPosition()
    {
        return this.Position2;
    }

    public void SetPosition(IntProperty value)
    {
        this.Position2 = value;
    }

    public IntProperty GetOffset()
    {
        return this.Offset2;
    }

    public void SetOffset(IntProperty value)
    {
        this.Offset2 = value;
    }

    public IntProperty GetScale()
    {
        return this.Scale;
    }

    public void SetScale(IntProperty value)
    {
        this.Scale = value;
    }

    public List<StringProperty> GetExtras()
    {
        return this.Extras;
    }

    public void SetExtras(List<StringProperty> value)
    {
        this.Extras = value;
    }

    public StringProperty GetLimit()
    {
        return this.Limit;
    }

    public void SetLimit(StringProperty value)
    {
        this.Limit = value;
    }
    public StringProperty GetFlag()
    {
        return this.Flag;
    }

    public void SetFlag(StringProperty value)
    {
        this.Flag = value;
    }

    public IntProperty GetSize()
    {
        return this.Size2;
    }

    public void SetSize(IntProperty value)
    {
        this.Size2 = value;
    }

    public StringProperty GetComment()
    {
        return this.Comment;
    }

    public void SetComment(StringProperty value)
    {
        this.Comment = value;
    }

    public StringProperty GetOwner()
    {
        return this.Owner;
    }

    public void SetOwner(StringProperty value)
    {
        this.Owner = value;
    }

    /// <summary>
    /// Returns the first attribute it did not consume, for the caller to continue from. The
    /// sequence 001, 090, 330, 330, 331, 001, 093 fills Dimension, Position2, two extras, Limit,
    /// Flag and Size2. A code that arrives out of order is not revisited, so a 090 that follows a
    /// 091 is returned unread.
    /// </summary>
    internal CadAttribute ReadTags(CadAttribute attribute, IPaintSource iterator)
    {
        if (attribute.Attribute == CadGroupCode.Cad001)
        {
            Dimension.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad090)
        {
            Position2.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad091)
        {
            Offset2.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad092)
        {
            Scale.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        // Any number of consecutive Cad330 attributes are appended. The list is never cleared
        // here, so calling ReadTags again adds to the earlier entries.
        while (attribute.Attribute == CadGroupCode.Cad330)
        {
            StringProperty extra = new StringProperty(CadGroupCode.Cad330);
            extra.SetValue(attribute);
            Extras.Add(extra);
            attribute = iterator.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad331)
        {
            Limit.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        // A second Cad001 reaching this point goes to Flag; a leading one was already taken by
        // Dimension.
        if (attribute.Attribute == CadGroupCode.Cad001)
        {
            Flag.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad093)
        {
            Size2.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad002)
        {
            Comment.SetValue(attribute);
            attribute = iterator.GetFirstColor();
            // After Comment, the header state reads its own attributes starting from the next one
            // and returns the attribute at which the Owner check resumes.
            attribute = headerState.ReadTags(attribute, iterator);
        }

        if (attribute.Attribute == CadGroupCode.Cad003)
        {
            Owner.SetValue(attribute);
            attribute = iterator.GetFirstColor();
        }

        return attribute;
    }
}
