/*
 * Wraps bry.AFBiFt(index) in lFJ, then jFJ, as each element; wFBiFv returns the constant 2.
 */
using System.Runtime.CompilerServices;

internal sealed class zFB : wFB
{
	public zFB(AFB owner, IFZ source)
		: base(owner, source)
	{
	}

	protected override EFk wFBiFd(int index)
	{
		return new jFJ((zFJ)new lFJ(bry.AFBiFt(index)));
	}

	[SpecialName]
	protected override short wFBiFv()
	{
		return 2;
	}
}
