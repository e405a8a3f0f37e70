/*
 * Wraps a stream in the dto base and passes every Dispose call, with its disposing flag, to the
 * base's axce method.
 */
using System.IO;

namespace ZenbeMex.Internal
{
    internal sealed class DisposeForwardingStream : dto
    {
        public DisposeForwardingStream(Stream stream) : base(stream)
        {
        }
        protected override void Dispose(bool disposing)
        {
            this.axce(disposing);
        }
    }
}
