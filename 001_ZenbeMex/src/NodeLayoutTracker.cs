internal sealed partial class NodeLayoutTracker {
    private NodeLayoutTracker.LayoutState state;

    private System.Collections.Generic.Dictionary<ZenbeMex.Node, LayoutEntity> entities;

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ZenbeMex.Document document;
    private readonly Document4 documentHelper;

    /// <summary>
    /// Starts at -1, not the default 0, whenever a tracker is created.
    /// </summary>
    private int lastIndex = -1;

    internal NodeLayoutTracker(ZenbeMex.Document document, RenderingState renderingState) {
        this.document = document;
        // The rendering state is attached to the document before Document4 is built around it.
        this.document.SetRenderingState(renderingState);
        documentHelper = new Document4(this.document);
    }
}
