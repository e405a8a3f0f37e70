/// <summary>
/// Creates a DefaultComponentHandler bound to itself, returned by every GetInner call.
/// </summary>
internal sealed class TreeNodeHost : RangeRecordWriter {
	private readonly ShapeRenderer9 inner;
	public TreeNodeHost(
	) {
		this.inner = new DefaultComponentHandler(this);
	}
	public override ShapeRenderer9 GetInner(
	) {
		return  this.inner;
	}
}
