/// <summary>
/// A yna subtype with fixed values, a clone that copies state through ynaWeByb, and two flags read
/// from PjaWeBk as Eja. The static a runs PjaWeBm, then bc, and returns PjaWeBJ.
/// </summary>
internal sealed class Rna : yna {
	public Rna() {}

	internal override int a => 9217;

	internal override int b => 1;

	internal override int g => 1;

	internal override string d => oBb.i(1948700087);

	protected override void ynaWeBj() {}

	internal override yna ynaWeBAa() {
		Rna ab = new Rna();
		ynaWeByb(ab);

		return ab;
	}

	/// <summary>
	/// n needs both m().Da() and R(). o passes whenever Da() is false, so the two flags differ only
	/// when Da() is false.
	/// </summary>
	internal override bool n => PjaWeBk() != null && ((Eja)PjaWeBk()).m().Da() && this.R();

	internal override bool o => PjaWeBk() != null && (!((Eja)PjaWeBk()).m().Da() || this.R());

	internal static int a(Sla source, qma options) {
		Rna ab = new Rna();
		ab.PjaWeBm(source);
		ab.bc(options);

		return ab.PjaWeBJ();
	}
}
