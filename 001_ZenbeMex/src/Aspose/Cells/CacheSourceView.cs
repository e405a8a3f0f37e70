/*
 * Wraps a CacheSource as a CacheViewBase, taking its count once at construction while reading the
 * limit and enabled flag from the source on every access.
 */
namespace Aspose.Cells
{
    internal sealed class CacheSourceView : CacheViewBase
    {
        private readonly CacheSource cacheSource;
        private readonly int cachedCount;

        internal CacheSourceView(CacheSource source)
        {
            cacheSource = source;
            // CachedCount returns this stored value rather than calling boco again.
            cachedCount = source.boco();
        }

        internal CacheSource GetSource()
        {
            return cacheSource;
        }

        internal override int Limit
        {
            get { return GetSource().dqgt; }
        }

        internal override int CachedCount()
        {
            return cachedCount;
        }

        internal override bool IsEnabled
        {
            get { return GetSource().dqgy; }
        }
    }
}
