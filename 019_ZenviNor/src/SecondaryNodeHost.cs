/// <summary>
/// Owns a single RasterOperation2 built with this host and hands it out as its target.
/// </summary>
internal sealed class SecondaryNodeHost : ProcessorBase5 {
	private readonly RecordHandlerBase2 handler;
	public SecondaryNodeHost(
	) {
		this.handler = new RasterOperation2(this);
	}
	public override RecordHandlerBase2 GetTarget(
	) {
		return  this.handler;
	}
}
