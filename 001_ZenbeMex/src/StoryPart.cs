/// <summary>
/// A story block of a fixed story type that holds a primary and a secondary layout part and hands
/// paragraph resolution to the base ResolveParagraph. It never reports itself as empty.
/// EnsureFormat inserts a NoteSeparatorStory when no primary part is set, then returns the primary
/// part cast to that type; if the primary part is of another type, the cast throws
/// InvalidCastException.
/// </summary>
internal sealed class StoryPart : BlockParent
{
    private readonly ZenbeMex.StoryType storyType;

    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutEntity2 primaryPart;
    private LayoutEntity2 secondaryPart;

    internal StoryPart(Document4 document, ZenbeMex.StoryType storyType)
        : base(document)
    {
        this.storyType = storyType;
    }

    internal override ZenbeMex.StoryType StoryKind()
    {
        return this.storyType;
    }

    internal override bool IsEmpty2()
    {
        return false;
    }

    internal override LayoutEntity2 PrimaryPart()
    {
        return this.primaryPart;
    }

    internal override void PrimaryPart(LayoutEntity2 part)
    {
        this.primaryPart = part;
    }

    internal override LayoutEntity2 SecondaryPart()
    {
        return this.secondaryPart;
    }

    internal override void SecondaryPart(LayoutEntity2 part)
    {
        this.secondaryPart = part;
    }

    internal override ParagraphBox Resolve(ParagraphSectionState state)
    {
        return ResolveParagraph(state);
    }

    internal NoteSeparatorStory EnsureFormat()
    {
        if (this.PrimaryPart() == null)
        {
            NoteSeparatorStory separator = new NoteSeparatorStory();
            this.InsertNode(null, null, separator, false);
        }
        return (NoteSeparatorStory)this.PrimaryPart();
    }
}
