/*
 * Sets up a hUa with the load options' progress callback; when O() and DUaiFm() both return true,
 * v takes bjr's paragraph count.
 */
using ZenbeMex;
using ZenbeMex.Loading;

namespace ALk
{
    internal sealed class dU8 : hUa
    {
        internal dU8(DocumentBase document, LoadOptions loadOptions)
            : base(document, loadOptions.ProgressCallback, GUa.v, 0)
        {
            if (this.O() && DUaiFm())
            {
                this.v = bjr.GetChildNodes(NodeType.Paragraph, true).Count;
            }
        }
    }
}
