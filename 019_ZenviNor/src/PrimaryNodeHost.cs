/// <summary>
/// Creates one RasterOperation2 bound to itself and returns that same instance from GetTarget.
/// </summary>
internal sealed class PrimaryNodeHost : ShapeRenderer11 {
	private readonly RecordHandlerBase2 handler;
	public PrimaryNodeHost(
	) {
		this.handler = new RasterOperation2(this);
	}
	public override RecordHandlerBase2 GetTarget(
	) {
		return  this.handler;
	}
}
