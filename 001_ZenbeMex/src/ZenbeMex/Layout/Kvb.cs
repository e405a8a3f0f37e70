/*
 * A shared singleton picks an Hzb from a source. It either builds one from the source's count, or
 * draws one between a start and an end that the source can override.
 */
namespace ZenbeMex.Layout
{
	internal sealed class Kvb
	{
		private Kvb()
		{
		}

		internal Hzb b(gxb source, OBb random)
		{
			int count = source.t();
			// A nonzero count takes priority. The start and end bounds are used only when the
			// count is 0.
			if (count != 0)
			{
				return new Hzb(count, random).Ga(count - 1);
			}
			Hzb start = Hzb.h;
			int index = source.s();
			// An index of 0 keeps the default start. Otherwise the start is derived from index −
			// 1.
			if (index != 0)
			{
				start = Hzb.g.Ea(index - 1);
			}
			Hzb end = source.k().X(Hzb.h);
			Hzb overrideEnd = source.o();
			if (overrideEnd != null)
			{
				end = overrideEnd.X(Hzb.h);
			}
			return gCb.b(start, end, random);
		}

		internal Hzb c(gxb source, Hzb value)
		{
			return source.n().xa(value, source.k());
		}

		internal static readonly Kvb a = new Kvb();
	}
}
