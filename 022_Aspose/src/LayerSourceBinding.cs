/// <summary>
/// Keeps a document node and a resource registry, and builds the mask handler from the node's vmsk
/// child. An IndexPairKey child is first resolved through the registry, and a StringValueHolder
/// child is wrapped directly. Any other child, or none, leaves the mask null.
/// </summary>
internal abstract class LayerSourceBinding
{
    protected NamedChildren document;
    protected ResourceRegistry context;
    protected adl resource;
    private ColorSpaceHandler mask;

    public LayerSourceBinding(NamedChildren document, ResourceRegistry context)
    {
        this.document = document;
        this.context = context;

        var child = this.document.GetChild("vmsk");
        if (child is IndexPairKey) {
            SetMask(new ColorSpaceHandler(this.context.Resolve(((IndexPairKey) child).ToKey()).arxm(), this.context));
        }

        if (child is StringValueHolder) {
            SetMask(new ColorSpaceHandler((StringValueHolder) child));
        }
    }

    internal adl GetResource() { return resource; }

    public ColorSpaceHandler GetMask() { return mask; }

    private void SetMask(ColorSpaceHandler value) { mask = value; }
}
