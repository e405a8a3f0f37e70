/// <summary>
/// Bundles a document source, a shaper and a warning callback for layout, and exposes them through
/// ILayoutContext, where the source also serves as the font-metrics source and the frame accessor
/// returns a warning forwarder around the callback.
/// </summary>
internal sealed class DocumentContext4 : ILayoutContext {
	private readonly ZenbeMex.IWarningCallback warningCallback;
	private readonly IDocumentSource3 source;
	private readonly IShaper shaper;
	private readonly IWarningSink warningSink;

	public DocumentContext4(IDocumentSource3 source, IShaper shaper, ZenbeMex.IWarningCallback warningCallback) {
		this.warningCallback = warningCallback;
		this.source = source;
		this.shaper = shaper;
		// The forwarder is built once here, so the interface's frame accessor hands back the same
		// instance on every call.
		this.warningSink = new WarningForwarder(warningCallback);
	}
	public ZenbeMex.IWarningCallback GetWarningCallback() { return this.warningCallback; }
	public IDocumentSource3 GetSource() { return this.source; }
	[System.Runtime.CompilerServices.SpecialName]
	public IShaper GetMetrics() { return this.shaper; }
	/// <summary>
	/// The copy shares source and shaper but is given a null callback, so its own forwarder is
	/// built around null rather than the original callback.
	/// </summary>
	public ILayoutContext CreateCopy() { return new DocumentContext4(GetSource(), GetMetrics(), null); }
	IWarningSink ILayoutContext.GetFrame() { return this.warningSink; }
	IFontMetricsSource ILayoutContext.GetBox() { return GetSource(); }
	ILayoutContext ILayoutContext.Clone() { return CreateCopy(); }
}
