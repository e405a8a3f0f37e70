/*
 * Wraps either a range or a style, chosen by a tag: 0 selects the range and 1 selects the style.
 * FromObject accepts null, an existing StyleRef, or an ArgumentList whose first element is a
 * TaggedItem. ToNode writes the value back as a single tagged item inside an EnvelopeWriter.
 */
using System;
internal sealed class StyleRef : Element
{
    private ArgumentList range;
    private SettingsPayload style;
    /// <summary>
    /// Reads only the first element of the list, which must be a TaggedItem; any tag other than 0
    /// or 1 throws ArgumentException.
    /// </summary>
    private StyleRef(object owner)
    {
        TaggedItem item = (TaggedItem)((ArgumentList)owner)[0];
        if (item.GetTag() == 0)
        {
            this.range = ArgumentList.FromReader(item, true);
            return;
        }
        if (item.GetTag() == 1)
        {
            this.style = SettingsPayload.FromObject(item);
            return;
        }
        throw new ArgumentException(StringTable.GetString(-1670101251), StringTable.GetString(-1670101490));
    }
    public StyleRef(ArgumentList range)
    {
        this.range = range;
    }
    public StyleRef(SettingsPayload style)
    {
        this.style = style;
    }
    public static StyleRef FromObject(object owner)
    {
        // Null maps to null and an existing StyleRef is returned unchanged; any type other than
        // ArgumentList throws ArgumentException.
        if (owner == null)
        {
            return null;
        }
        if (owner is StyleRef)
        {
            return (StyleRef)owner;
        }
        if (owner is ArgumentList)
        {
            return new StyleRef(owner);
        }
        throw new ArgumentException(StringTable.GetString(-1670101477) + Constants2.DescribeType(owner), StringTable.GetString(-1670101425));
    }
    public ArgumentList GetRange()
    {
        return this.range;
    }
    public SettingsPayload GetStyle()
    {
        return this.style;
    }
    /// <summary>
    /// The range takes priority: tag 1 is written whenever the range is null, even if the style is
    /// null too.
    /// </summary>
    public override ArgumentListBase ToNode()
    {
        ItemSource source = new ItemSource();
        if (this.range != null)
        {
            source.Add(new TaggedItem(0, this.range));
        }
        else
        {
            source.Add(new TaggedItem(1, this.style));
        }
        return new EnvelopeWriter(source);
    }
}
