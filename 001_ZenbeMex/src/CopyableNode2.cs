/// <summary>
/// Writes avmb() through writer.cedy().bmdy, and clones by copying state into a fresh instance with
/// avlz.
/// </summary>
internal sealed class CopyableNode2 : ArrowOptions {

	public CopyableNode2() : base() {
	}

	public override void WriteTo(NodeWriter2 writer) {
		writer.cedy().bmdy(avmb());
	}

	public override ArrowOptions Clone() {
		CopyableNode2 copy = new CopyableNode2();
		this.avlz(copy);
		return copy;
	}
}
