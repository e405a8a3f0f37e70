/// <summary>
/// Passes a fixed name, true, MIa.yc, and mMa.o applied to yc, zc and Ja to the MGa base.
/// </summary>
internal sealed class GLa : MGa {
	internal GLa() : base(iEb.i(-613124902), true, MIa.yc, mMa.o(new MIa[] { MIa.yc, MIa.zc, MIa.Ja })) {
	}
}
