/*
 * Feeds every item drawn from an Rda into one shared Hda collector and returns the first result
 * flagged by g(), the collector's combined result, or a Pda error.
 */
namespace ZenbeMex.RenderingKernel
{
    /// <summary>
    /// Internal.
    /// </summary>
    internal static class Tda
    {
        /// <summary>
        /// Internal.
        /// </summary>
        internal static uda a(Rda source)
        {
            uda result;
            // An empty source yields a Pda without creating a collector.
            if (source.d() == 0)
            {
                result = new Pda(iEb.i(-613072246));
            }
            else
            {
                Hda collector = new Hda();
                while (source.d() > 0)
                {
                    oda item = source.c();
                    uda itemResult = item.oda1RIa(collector);
                    if (itemResult.g())
                    {
                        return itemResult;
                    }

                    collector.b(itemResult);
                }

                result = collector.c();
                // If the collector still reports a positive d() after all items, its combined
                // result is replaced by a Pda.
                if (collector.d() > 0)
                {
                    result = new Pda(iEb.i(-613072147));
                }
            }

            return result;
        }
    }
}
