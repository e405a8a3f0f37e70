/// <summary>
/// Wraps a PDF structure element and forwards to it. For a PdfWriter, the element's
/// __n6fe210ebc8402ba4b495b328 result goes to caws; for a FontStream, the element receives the
/// writer.
/// </summary>
internal sealed class StyleWriter : ContextHolder2 {
	private readonly PdfStructureElement response;
	
	public StyleWriter(PdfStructureElement response) {
		this.response = response;
	}
	
	public PdfStructureElement GetTarget() {
		return response;
	}
	
	public override void Apply(PdfWriter writer) {
		writer.caws(GetTarget().__n6fe210ebc8402ba4b495b328());
	}
	
	[MarkerAttribute2(true)]
	public override void Apply(FontStream writer) {
		response.__n6fe210ebc8402ba4b495b328(writer);
	}
}
