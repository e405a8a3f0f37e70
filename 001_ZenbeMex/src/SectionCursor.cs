/// <summary>
/// A node range that can step through a supplied list of layout entities. Each AdvanceSection call
/// records the previous entity, makes the next list entry current and pushes it onto the context
/// stack. It returns false when no list was given, as with the start/end constructor, or when the
/// list is exhausted.
/// </summary>
internal sealed class SectionCursor : NodeRange2 {
    private readonly System.Collections.Generic.List<LayoutEntity> entities;
    private int index;
    /// <summary>
    /// Initializes a new instance of the <see cref="SectionCursor"/> class.
    /// </summary>
    public SectionCursor(LayoutEntity start, LayoutEntity end, LayoutEntity container, ZenbeMex.StoryType storyType) : base(start, end, container, storyType) {
    }
    /// <summary>
    /// Initialize base on list.
    /// </summary>
    public SectionCursor(System.Collections.Generic.List<LayoutEntity> entities, LayoutEntity end, LayoutEntity container, ZenbeMex.StoryType storyType) : base(null, end, container, storyType) {
        this.entities = entities;
        index = 0;
    }
    public bool AdvanceSection(CommentContext context) {
        if (entities == null || index >= entities.Count) {
            return false;
        }
        // On the first call nothing is current, so the previous entity is taken from the top of
        // the context stack.
        this.SetPrevious(GetCurrent() == null ? context.Stack.Peek() : GetCurrent());
        this.SetCurrent(entities[index++]);
        context.Stack.Push(GetCurrent());
        // When the entity's document type name matches a looked-up string ordinally, a context
        // property is cleared to null.
        if (StringHelper.EqualsOrdinal(StringTable2.Lookup(-2077219026), GetCurrent().Document().GetTypeName())) {
            context.SetProperty(StringTable2.Lookup(-2076982843), null);
        }
        return true;
    }
}
