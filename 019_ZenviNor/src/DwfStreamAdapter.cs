/// <summary>
/// Bridges a stream store to the export base class through a DocumentPart built over the same
/// store. Load gives a non-null stream and a new hah over the store to the drawing's Save, and it
/// ignores null streams. GetStream registers a new hah with the drawing before returning that
/// container's stream.
/// </summary>
internal sealed class DwfStreamAdapter : ExportStreamBase
{
    private readonly IDrawingNode2 drawing;
    readonly IStreamStore store;
    internal DwfStreamAdapter(IStreamStore store)
    {
        this.store = store;
        drawing = new DocumentPart(store);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override IShapeList __n6022ef158fbea37dd0d5e8c0()
    {
        return drawing.__n6022ef158fbea37dd0d5e8c0();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override IItemList __nace2852bfad73dfa220b46cb()
    {
        return drawing.__nace2852bfad73dfa220b46cb();
    }

    internal IDrawingNode2 GetWriter()
    {
        return drawing;
    }
    public override void Load(System.IO.Stream stream)
    {
        if (stream == null)
        {
            return;
        }
        __n79bafe6f645ec60b09ddf84a(new hah(store), stream);
    }

	public override System.IO.Stream GetStream()
	{
		return OpenEntryStream(new hah(store));
	}

	protected override bool __n79bafe6f645ec60b09ddf84a(IVisitor3 visitor, System.IO.Stream stream)
    {
        drawing.Save(visitor, stream);
        // Returns the inverse of the drawing's IsVisible; Load discards it.
        return !drawing.IsVisible();
    }

    protected override System.IO.Stream OpenEntryStream(IElementContainer container)
    {
        drawing.Add10(container);
        return container.GetStream();
    }
}
