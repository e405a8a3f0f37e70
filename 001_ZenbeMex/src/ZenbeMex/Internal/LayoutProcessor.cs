/*
 * Layout block of kind 3 whose Apply runs elmg().dswq() first, then passes elmg().dswl() to
 * elme().dcnu().
 */
namespace ZenbeMex.Internal
{
	internal sealed class LayoutProcessor : BlockBase
	{
		public LayoutProcessor(BlockSource source) : base((LayoutKind)3, source, 0)
		{
		}

		internal override void Apply()
		{
			base.cqft().elmg().dswq();
			base.cqft().elme().dcnu(base.cqft().elmg().dswl());
		}
	}
}
