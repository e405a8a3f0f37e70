/*
 * Renders regions and draws into given bounds using a gradient filler.
 */
using ZenviNor;

internal interface IDrawable2 : IRegionRenderer {

	void Draw(Rectangle bounds, IGradientFiller filler);
}
