/*
 * Stores one key object and derives values from it: a byte length rounded up from a bit count, and
 * a result computed from a second key. Before computing, it checks that both keys share the same
 * parameters, and it throws when a decoded or combined value fails brre().
 */
namespace Aspose.Cells.GridDesktop
{
    using System;

    internal sealed class ImageStrideProvider : IMessageQueue
    {
        private Endpoint endpoint;

        public void Enqueue(CipherParameters a)
        {
            if (a is AuthOptionsWrapper)
            {
                // A wrapper is unwrapped first, so the cast below sees the inner parameters.
                a = ((AuthOptionsWrapper) a).zbc();
            }
            this.endpoint = (Endpoint) a;
        }

        public int GetPendingCount()
        {
            // Rounds bits up to whole bytes: 256 bits give 32, 521 give 66.
            return ((this.endpoint.auec().cagx().lty() + 7) / 8);
        }

        public BigNumber2 Peek(CipherParameters a)
        {
            KeyedAlgorithm publicKey = (KeyedAlgorithm) a;
            CurveParameters2 parameters = this.endpoint.auec();
            if (!parameters.Equals(publicKey.auec()))
            {
                throw new InvalidOperationException(StringPool.Lookup(-188409689));
            }
            BigNumber2 scalar = parameters.caha().anwk(this.endpoint.ztk()).anwa(parameters.cagz());
            IPoint point = nm.ncl(parameters.cagx(), publicKey.GetKey());
            if (point.brre())
            {
                throw new InvalidOperationException(StringPool.Lookup(-188409712));
            }
            IPoint shared = point.nvx(scalar).brrd();
            if (shared.brre())
            {
                throw new InvalidOperationException(StringPool.Lookup(-188409011));
            }
            return shared.brqv().lli();
        }
    }
}
