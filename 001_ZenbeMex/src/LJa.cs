/*
 * Configures MGa with default MIa.q, passing to mMa.o four MIa constants plus PKa values 100
 * through 900.
 */
using ZenbeMex.Themes;

internal sealed class LJa : MGa
{
	internal LJa()
		: base(iEb.i(-612903248), true, MIa.q, mMa.o(new MIa[]
		{
			MIa.q,
			MIa.y,
			MIa.z,
			MIa.A,
			new PKa(100.0),
			new PKa(200.0),
			new PKa(300.0),
			new PKa(400.0),
			new PKa(500.0),
			new PKa(600.0),
			new PKa(700.0),
			new PKa(800.0),
			new PKa(900.0)
		}))
	{
	}
}
