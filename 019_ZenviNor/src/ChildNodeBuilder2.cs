/// <summary>
/// Builds one child matcher for each chunk of the container. A chunk whose element size is 2 must
/// be a Section2, and it is wrapped in a SequenceRule that shares the container, the settings and
/// the factory provider passed to the constructor. A size-2 chunk of another type throws
/// DwfFormatException, and any other size throws ChildTypeException; both messages carry the
/// container offset. The array is sized to the chunk count before the loop, so a throw leaves the
/// later slots null.
/// </summary>
internal sealed class ChildNodeBuilder2 : SelectionFilter
{
    private IFactoryProvider factoryProvider;

    internal ChildNodeBuilder2(PaperEntityDefinition storyId, EntityHandle2 stream, IFactoryProvider handler) : base(storyId, stream)
    {
        this.factoryProvider = handler;
    }

    protected override void EnsureChildren()
    {
        this.children = new IMatcher[this.container.GetChunks().Count];
        for (int i = 0; i < this.container.GetChunks().Count; i++)
        {
            if (this.container.GetChunks()[i].GetElementSize() == 2)
            {
                Section2 chunkLists = this.container.GetChunks()[i] as Section2;
                if (chunkLists == null)
                {
                    throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403),
                        this.container.GetOffset()));
                }

                this.children[i] = new SequenceRule(chunkLists, this.container, this.settings, this.factoryProvider);
            }
            else
            {
                throw new ChildTypeException(string.Format(
                    ResourceStrings2.GetString(-923716431),
                    this.container.GetOffset(), this.container.GetChunks()[i].GetElementSize()));
            }
        }
    }
}
