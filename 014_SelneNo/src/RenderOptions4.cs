/// <summary>
/// Holds an ElementList context, initialised with a new ElementList so GetContext starts non-null.
/// </summary>
internal sealed class RenderOptions4 {
    private ElementList context;

    public RenderOptions4() {
        SetContext(new ElementList());
    }

    public ElementList GetContext() {
        return context;
    }

    public void SetContext(ElementList value) {
        context = value;
    }
}
