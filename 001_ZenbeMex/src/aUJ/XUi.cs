/*
 * Sealed UUi subtype built with 9245 that yields a count and fresh XUi instances.
 */
namespace aUJ
{
    internal sealed class XUi : UUi
    {
        internal XUi() : base(9245) { }
        /// <summary>
        /// Yields 0 when SUZiFg() returns null, else SUZiFz() of its result.
        /// </summary>
        internal override int CUQiFvK() { return SUZiFg() == null ? 0 : SUZiFg().SUZiFz(); }
        /// <summary>
        /// Passes the new XUi through CUQiFsK before returning it.
        /// </summary>
        internal override CUQ CUQiFL3() { CUQ dr = new XUi(); CUQiFsK(dr); return dr; }
    }
}
