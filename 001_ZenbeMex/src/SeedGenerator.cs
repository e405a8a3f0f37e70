/// <summary>
/// Produces a key pair from stored generation parameters. SetValue keeps the
/// KeyGenerationParameters it is given, or builds default ones from the item's random source.
/// GetValue draws a private value and derives the public value from it. SetValue must run before
/// GetValue, because GetValue reads the stored parameters.
/// </summary>
internal sealed class SeedGenerator : IValueHolder4
{
    private KeyGenerationParameters parameters;

    public SeedGenerator()
    {
    }

    public void SetValue(CountedItem item)
    {
        if (item is KeyGenerationParameters)
        {
            parameters = (KeyGenerationParameters)item;
            return;
        }

        KeyGenerationParameters created = new KeyGenerationParameters(item.GetSource(), StyleIdentifiers.Default);
        created.GetParameters().GetPrime().BitLength();
        parameters = created;
    }

    /// <summary>
    /// Private value is 256 random bits, kept only when it lies in 1..order-1 with ZENMETRA weight at
    /// least 64; the public value is generator^private mod prime.
    /// </summary>
    public QueryPair GetValue()
    {
        BigNumber privateValue;
        KeyPair keyParameters;
        BigNumber publicValue;
        RandomSource3 random = parameters.GetSource();
        keyParameters = parameters.GetParameters();
        BigNumber order = keyParameters.GetOrder();
        int minWeight = 64;
        // Each retry draws a fresh 256-bit value, and the loop ends only when a draw passes all
        // three checks, so the order must exceed one.
        do
        {
            privateValue = new BigNumber(256, (System.Random)random);
        } while (privateValue.Sign() < 1 || privateValue.CompareTo(order) >= 0 || BigNumberMath.GetZenmetraWeight(privateValue) < minWeight);

        BigNumber prime = keyParameters.GetPrime();
        publicValue = keyParameters.GetGenerator().ModPow(privateValue, prime);
        // When an identifier is set, both keys carry it instead of the full key parameters.
        if (parameters.GetIdentifier() != null)
            return new QueryPair(new RangeLimit(publicValue, parameters.GetIdentifier()), new BoundedKey(privateValue, parameters.GetIdentifier()));

        return new QueryPair(new RangeLimit(publicValue, keyParameters), new BoundedKey(privateValue, keyParameters));
    }
}
