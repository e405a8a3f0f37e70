/// <summary>
/// Creates a stream scanner for an entity definition, choosing it from the handle's space and the
/// definition's numeric type. A handle of 0 selects model space and any other value selects paper
/// space. Resolve lazily creates one CollectionVisitor per space over that space's entries and then
/// keeps returning it. Both paths read through the session passed to the constructor. Some builders
/// and the visitors receive this factory, so nested entities route back through Create and Resolve.
/// </summary>
internal sealed class EntityFactory5 : IFactoryProvider, IResolver2
{
    private DocumentSession session;
    private CollectionVisitor modelVisitor;
    private CollectionVisitor paperVisitor;
    public EntityFactory5(DocumentSession session)
    {
        this.session = session;
    }
    IStreamScanner IFactoryProvider.Create(EntityHandle2 handle, int index)
    {
        if ((int)handle != 0)
        {
            return this.CreatePaperBuilder(index, handle);
        }
        return this.CreateModelBuilder(index, handle);
    }
    public IValueRouter Resolve(EntityHandle2 handle)
    {
        if ((int)handle == 0)
        {
            // The visitor is built on first use and cached in a field. No lock guards it, so
            // concurrent first calls could each create one.
            if (this.modelVisitor == null)
            {
                this.modelVisitor = new CollectionVisitor(this.session.Core().GetModelSpace().GetEntries(), handle, this);
            }
            return this.modelVisitor;
        }
        if (this.paperVisitor == null)
        {
            this.paperVisitor = new CollectionVisitor(this.session.Core().GetPaperSpace().GetEntries(), handle, this);
        }
        return this.paperVisitor;
    }
    private IStreamScanner CreateModelBuilder(int index, EntityHandle2 handle)
    {
        EntityDefinition definition = this.session.Core().GetModelSpace().GetDefinitions()[index];
        int num = definition.GetDefinitionType();
        // Switching on type minus one maps the model-space types 1, 2, 4, 6 and 8 to builders.
        // Types 4 and 6 both give ChildLinkBuilder. For example, type 8 reaches case 7 and gets an
        // ItemListBuilder that also receives this factory. Any other type, including 0, 3, 5 and
        // 7, throws ChildTypeException with the type formatted into the message.
        switch (num - 1)
        {
            case 0:
                return new ChildLayoutBuilder(definition, handle);
            case 1:
                return new ChildrenBuilder(definition, handle);
            case 3:
            case 5:
                return new ChildLinkBuilder(definition, handle);
            case 7:
                return new ItemListBuilder(definition, handle, this);
            default:
                throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923715839), num));
        }
    }
    private IStreamScanner CreatePaperBuilder(int index, EntityHandle2 handle)
    {
        PaperEntityDefinition definition = this.session.Core().GetPaperSpace().GetDefinitions()[index];
        int num = definition.GetDefinitionType();
        // Paper-space types 1, 3, 4, 5 and 6 are accepted. Type 2 and all others throw
        // ChildTypeException carrying the type code.
        switch (num - 1)
        {
            case 0:
                return new ChildBuilder2(definition, handle);
            case 2:
                return new PlotItemBinder(definition, handle);
            case 3:
                return new ChildBuilder(definition, handle);
            case 4:
                return new ChildNodeBuilder2(definition, handle, this);
            case 5:
                return new ChildNodeBuilder(definition, handle, this);
            default:
                throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923715839), num));
        }
    }
}
