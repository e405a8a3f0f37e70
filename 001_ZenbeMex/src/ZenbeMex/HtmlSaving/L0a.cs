/*
 * Builds its string output by handing its own e() and g() values, with the options, to g0a.d.
 */
namespace ZenbeMex.HtmlSaving
{
    internal sealed class L0a : e0a
    {
        #region Public methods

        public L0a()
        {
        }

        internal override string e0a1RIc(SYa options)
        {
            return g0a.d(this.e(), this.g(), options);
        }

        #endregion
    }
}
