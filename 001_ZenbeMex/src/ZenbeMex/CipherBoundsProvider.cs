/*
 * Each GetBounds call returns a new erj built from the stored CipherSettings, so two callers never
 * receive the same instance.
 */
using System.Linq.Expressions;

namespace ZenbeMex
{
    internal sealed class CipherBoundsProvider : IBoundsProvider
    {
        protected readonly CipherSettings settings;
        public CipherBoundsProvider(CipherSettings settings)
        {
            this.settings = settings;
        }
        public IByteBuffer3 GetBounds()
        {
            return new ZenbeMex.erj(this.settings);
        }
    }
}
