/// <summary>
/// Passes fixed arguments to MGa: a looked-up name, true, MIa.d, and an mMa list.
/// </summary>
internal sealed class DefaultValueProperty : MGa
{
	internal DefaultValueProperty()
		: base(iEb.i(-612476387), true, MIa.d, mMa.m(new JLa[] { mMa.n(MIa.d), mMa.k }))
	{
	}
}
