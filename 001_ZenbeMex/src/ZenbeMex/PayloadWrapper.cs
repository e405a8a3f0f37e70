/*
 * Pairs an inner parameters object with a byte array and returns both as given; the array
 * reference is stored, not copied, so callers share it.
 */
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class PayloadWrapper : ICipherParameters
    {
        private readonly ICipherParameters inner;

        private readonly byte[] payload;

        public PayloadWrapper(ICipherParameters other, byte[] key)
        {
            inner = other;
            payload = key;
        }

        public byte[] GetPayload()
        {
            return payload;
        }

        public ICipherParameters GetInner()
        {
            return inner;
        }
    }
}
