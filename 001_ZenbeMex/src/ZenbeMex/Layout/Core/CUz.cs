/*
 * Handles an item by passing a value from m() to b(), chosen by the states N() and Y(), then hands
 * the item itself to b().
 */
namespace ZenbeMex.Layout.Core
{
	internal sealed class CUz : PUz
	{
		public CUz(HUz gridGraph, oUz path) : base(gridGraph, path) { }

		public override void RUziFd(dUt item)
		{
			this.K(item);
			if (this.N() && this.Y())
			{
				this.b().HUziFm(this.m().N(), this);
			}
			else if (!this.N() && this.Y())
			{
				this.b().HUziFb(false);
				this.b().HUziFm(this.m().O(), null);
			}
			else if (this.N() && !this.Y())
			{
				this.b().HUziFb(false);
				this.b().HUziFm(this.m().g(), null);
			}
			this.b().HUziFO(item);
		}
	}
}
