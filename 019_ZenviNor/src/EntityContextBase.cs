/// <summary>
/// Pairs a name with a ListElement, exposes four of that element's members under table-style names,
/// and holds a style resolved from two of them.
/// </summary>
internal abstract class EntityContextBase
{
    private readonly ListElement source;
    private string name;
    private ParameterBag resolvedStyle;

    public EntityContextBase(ListElement source, string name)
    {
        this.source = source;
        this.SetName(name);
    }

    public string GetName() => this.name;

    private void SetName(string value) => this.name = value;

    public TreeNode7 GetLayerTable() => this.source.GetSettings();

    public SceneGraphBuilder2 GetBlockTable() => this.source.GetLogger();

    public ItemListPair2 GetLinetypeTable() => this.source.GetCounter();

    public ItemListPair GetViewTable() => this.source.GetCache();

    public ParameterBag GetResolvedStyle() => this.resolvedStyle;

    private void SetResolvedStyle(ParameterBag value) => this.resolvedStyle = value;

    /// <summary>
    /// Resolves styleName through the block table's ResolveNode, with the layer table as context;
    /// until a subclass calls this, GetResolvedStyle returns null.
    /// </summary>
    protected void ResolveStyle(string styleName) => this.SetResolvedStyle(this.GetBlockTable().ResolveNode(styleName, this.GetLayerTable()));
}
