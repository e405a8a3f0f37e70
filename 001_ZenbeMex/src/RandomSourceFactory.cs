/*
 * Hands out samplers that share one RandomNumberGenerator. The parameterless constructor creates
 * its own generator with the dispose flag set. Each CreateSampler call wraps that same instance,
 * the flag and the requested strength in a new RandomSampler.
 */
using System;
using System.Security.Cryptography;

internal sealed class RandomSourceFactory : IRandomSourceFactory
{
    private readonly RandomNumberGenerator rng;
    private readonly bool disposeRng;

    public RandomSourceFactory()
        : this(RandomNumberGenerator.Create(), true)
    {
    }

    public RandomSourceFactory(RandomNumberGenerator rng, bool disposeRng)
    {
        // A null generator is refused here, so no sampler receives a null one.
        if (rng == null)
            throw new ArgumentNullException(StringTable.cgza(1246145665));

        this.rng = rng;
        this.disposeRng = disposeRng;
    }


    public ByteSource6 CreateSampler(int secureStrength)
    {
        return new RandomSampler(rng, disposeRng, secureStrength);
    }


    private sealed class RandomSampler : ByteSource6
    {
        private readonly RandomNumberGenerator rng;
        private readonly bool disposeRng;
        private readonly int secureStrength;

        internal RandomSampler(RandomNumberGenerator rng, bool disposeRng, int secureStrength)
        {
            this.rng = rng;
            this.disposeRng = disposeRng;
            this.secureStrength = secureStrength;
        }
    }
}
