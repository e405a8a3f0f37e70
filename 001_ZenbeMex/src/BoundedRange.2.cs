/// <summary>
/// Creates a Blob either with a given size or from another Blob's bixo() and aghs() values.
/// </summary>
internal sealed class BoundedRange : Blob {
	public BoundedRange(int size) : base(size) {
	}

	public BoundedRange(Blob source) : base(source.bixo(), source.aghs()) {
	}
}
