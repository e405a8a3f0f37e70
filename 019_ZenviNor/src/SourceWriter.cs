/// <summary>
/// Draws the stored graphic group by converting it to an iterator and binding that under the parent
/// entity. The iterator is disposed once Bind returns, and SetSource must be called first.
/// </summary>
internal sealed class SourceWriter : CadDrawingWriterBase
{
    private GraphicGroup source;

	public GraphicGroup GetSource()
	{
		return this.source;
	}

	public void SetSource(GraphicGroup aVertexContainer)
	{
		this.source = aVertexContainer;
	}

	protected override void WriteWithResource(RasterCanvas entity, RasterImage3 context, RenderBridge visitor,
		Pen4 parentEntity)
	{
		using (var polyIterator = CadGraphicsConverter.Convert(this.source))
		{
			visitor.Bind(parentEntity, polyIterator);
		}
	}
}
