/// <summary>
/// Both overrides prefix the same fixed string to d().yHa1RIg() or to d().f().
/// </summary>
internal sealed class GIa : wHa {
	public GIa(zHa a) : base(a) {
	}

	internal override string wHa1RIb() => iEb.i(-612475046) + this.d().yHa1RIg();

	internal override string wHa1RIc() => iEb.i(-612475046) + this.d().f();
}
