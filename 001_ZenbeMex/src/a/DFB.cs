/*
 * Subclass of wFB whose wFBiFd wraps bry.AFBiFt(a) in lFJ, then pFJ, and whose wFBiFv returns 3.
 */
using ZenbeMex.Tables;
namespace a
{
	/// <exclude />
	internal sealed class DFB : wFB
	{
		public DFB(AFB aFB, sFZ sFZ2)
			: base(aFB, sFZ2)
		{
		}

		protected override EFk wFBiFd(int a)
		{
			return new pFJ(new lFJ(bry.AFBiFt(a)));
		}

		protected override short wFBiFv()
		{
			return 3;
		}
	}
}
