/// <summary>
/// Records where a layout entity sits among stories: the story kind, the entity owning that story,
/// a parent context for the owner's story, and the entity just before it. CreateFor picks the owner
/// by kind: the anchor of a comment's owner, the parent node of a footnote's or endnote's owner, or
/// a textbox's source shape. It recurses on that owner until it reaches main text, which has no
/// owner or parent. It then clones the story's node enumerator, positions it on the entity, and
/// steps back one to store the previous entity, or null at the start.
/// </summary>
internal sealed class StoryContext
{
    private LayoutEntity story;
    public readonly ZenbeMex.StoryType Kind;
    public readonly LayoutEntity Owner;
    public readonly StoryContext Parent;
    private StoryContext(ZenbeMex.StoryType kind, LayoutEntity owner, StoryContext parent)
    {
        Kind = kind;
        Owner = owner;
        Parent = parent;
    }

    public static StoryContext Create(ZenbeMex.StoryType kind)
    {
        return new StoryContext(kind, null, null);
    }

    public static StoryContext CreateFor(LayoutEntity entity)
    {
        ZenbeMex.StoryType kind = entity.GetParentStory().StoryKind();
        LayoutEntity owner;
        switch (kind)
        {
            case ZenbeMex.StoryType.MainText:
                owner = null;
                break;
            case ZenbeMex.StoryType.Comments:
                owner = ((BoxMetrics)(object)CommentContext.GetOwner(entity)).Anchor;
                break;
            case ZenbeMex.StoryType.Footnotes:
            case ZenbeMex.StoryType.Endnotes:
                owner = ((CloneableBase)(object)CommentContext.GetOwner(entity)).GetParentNode();
                break;
            case ZenbeMex.StoryType.Textbox:
                owner = ((TextboxStory)(object)entity.GetParentStory()).GetSourceShape();
                break;
            default:
                owner = ((LayoutNode2)(object)((StoryContainer)(object)entity.GetParentStory()).GetLayoutInfo().GetLast().GetLastChild()).GetAnchor();
                break;
        }

        TreeEnumerator enumerator = entity.GetParentStory().GetNodeEnumerator().Clone();
        enumerator.SetCurrent((IVersionable)entity);
        StoryContext context = new StoryContext(kind, owner, kind != ZenbeMex.StoryType.MainText ? CreateFor(owner) : null);
        context.SetStory(enumerator.MovePrevious() ? (LayoutEntity)(object)enumerator.Current() : null);
        return context;
    }

    public StoryContext Child(ZenbeMex.StoryType kind, LayoutEntity owner)
    {
        return new StoryContext(kind, owner, this);
    }
    public LayoutEntity GetStory()
    {
        return story;
    }

    public void SetStory(LayoutEntity value)
    {
        story = value;
    }

    public bool IsRoot()
    {
        return Parent == null;
    }

    public bool IsMainTextRoot()
    {
        return Kind == ZenbeMex.StoryType.MainText && Parent == null;
    }
}
