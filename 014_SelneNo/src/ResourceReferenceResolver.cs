/// <summary>
/// Looks up the profile of the glyph at valueArrayIndex among the owner's entries; if the profile
/// is found and its group is non-empty, the glyph is replaced by a ProfileContext holding a
/// PackedColor made from the group's first entry, and the index advances by one. Otherwise it
/// returns false with the index unchanged.
/// </summary>
internal sealed class ResourceReferenceResolver : Binding
{
    private GroupContainer groupContainer;

    internal ResourceReferenceResolver(GroupContainer value)
    {
        this.groupContainer = value;
    }

    public bool TryReadEntry(GlyphRun2 glyphRun, ref int valueArrayIndex)
    {
        int num = this.groupContainer.GetOwner().IndexOf(glyphRun.GetGlyph(valueArrayIndex).GetProfile());
        if (num == -1)
        {
            return false;
        }
        if (this.groupContainer.GetGroups()[num].Count < 1)
        {
            return false;
        }
        GlyphBase color = new PackedColor(this.groupContainer.GetGroups()[num][0]);
        glyphRun.GetGlyphs()[valueArrayIndex] = new ProfileContext(color);
        valueArrayIndex = valueArrayIndex + 1;
        return true;
    }
}
