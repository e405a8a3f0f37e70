/*
 * Configures MGa with a key, true, an NIa(Uh.h) default and mMa.j.
 */
using ZenbeMex.Tables;

internal sealed class LIa : MGa
{
	internal LIa()
		: base(iEb.i(-612939398), true, new NIa(Uh.h), mMa.j)
	{
	}
}
