/// <summary>
/// Fills children with one PatternMatcher per entity of source, at the same index. It accepts only
/// entities whose kind is 1 and that are Container2 instances; any other entity stops the build
/// with an exception.
/// </summary>
internal sealed class ChildLayoutBuilder : SelectableFilter
{
    protected override void EnsureChildren()
    {
        // Assigned before the loop, so a throw leaves the earlier slots filled and the rest null.
        this.children = new IMatcher[this.source.GetEntities().Count];
        for (int index = 0; index < this.source.GetEntities().Count; index++)
        {
            if (this.source.GetEntities()[index].GetKind() == 1)
            {
                Container2 container = this.source.GetEntities()[index] as Container2;
                if (container == null)
                {
                    throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), this.source.GetName()));
                }
                this.children[index] = new PatternMatcher(container, this.source);
            }
            else
            {
                throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923716431), this.source.GetName(), this.source.GetEntities()[index].GetKind()));
            }
        }
    }
}
