/// <summary>
/// Part writer that contributes nothing. The stream wrapper returns the given stream unchanged, no
/// envelope is requested, the body and XML writers emit nothing, and the content type is null.
/// </summary>
internal sealed class PassThroughFilter2 : PartWriterBase {
	public PassThroughFilter2() {
	}
	protected override System.IO.Stream WrapStream(System.IO.Stream stream) { return stream; }
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool NeedsEnvelope() { return false; }
	internal override void WriteBody(ElementWriter2 writer) {
	}
	internal override void WriteXml(ElementWriter2 writer) {
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override string ContentType() { return null; }
}
