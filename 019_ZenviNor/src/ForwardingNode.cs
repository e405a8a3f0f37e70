/// <summary>
/// Text style controller that passes one glyph request and SetCurrentRun (as SetPen) to the wrapped
/// IGraphicsContext, while SetClipping does nothing.
/// </summary>
internal sealed class ForwardingNode : TextStyleController {
	internal IGraphicsContext Inner;

	public ForwardingNode(IDocumentState state,IGraphicsContext inner) : base(state)
	{
		Inner=inner;
	}

	internal override FontGlyph __necac11f8e5590b5bd97c59a9(bool value) {
		return Inner.__necac11f8e5590b5bd97c59a9(value);
	}

	internal override void SetCurrentRun(FontGlyph glyph,bool flag)
	{
		Inner.SetPen(glyph,flag);
	}

	public override void SetClipping(bool first,bool second)
	{
	}
}
