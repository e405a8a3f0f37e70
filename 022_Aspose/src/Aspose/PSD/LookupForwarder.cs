/*
 * Passes each resource lookup, by name and command, straight to the wrapped resolver.
 * ResolveCallback has the same shape as Invoke.
 */
namespace Aspose.PSD
{
    internal sealed class LookupForwarder
    {
        private readonly PdfResourceResolver resolver;

        public LookupForwarder(PdfResourceResolver a)
        {
            this.resolver = a;
        }

        #region nested types
        public delegate object ResolveCallback(string p0, AiCommand p1);
        #endregion

        #region Internal methods
        internal object Invoke(string a, AiCommand b)
        {
            return this.resolver.GetResource(a, b);
        }
        #endregion
    }
}
