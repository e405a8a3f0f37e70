/*
 * Bundles cipher parameters with a random source. Both are required and fixed at construction.
 */
using System;

/// <summary>
/// (Internal use only) Cipher parameters paired with a source of randomness.
/// </summary>
internal sealed class RandomPair : ICipherParameters
{
    private readonly ICipherParameters _parameters;
    private readonly RandomSource2 _random;

    public RandomPair(ICipherParameters parameters, RandomSource2 random)
    {
        // A null for either argument throws ArgumentNullException, so none of the getters returns
        // null.
        if (parameters == null)
        {
            throw new ArgumentNullException("parameters");
        }
        if (random == null)
        {
            throw new ArgumentNullException("random");
        }
        _parameters = parameters;
        _random = random;
    }

    /// <summary>
    /// GetRandom and GetSecondaryRandom return the same source. GetPrimaryRandom returns the
    /// parameters, not a random source.
    /// </summary>
    public RandomSource2 GetRandom()
    {
        return GetSecondaryRandom();
    }

    public RandomSource2 GetSecondaryRandom()
    {
        return _random;
    }

    public ICipherParameters GetPrimaryRandom()
    {
        return _parameters;
    }
}
