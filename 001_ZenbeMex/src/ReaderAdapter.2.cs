/// <summary>
/// Generates a key pair from settings stored by SetValue. SetValue must run first and receive a
/// KeyGenSettings item, or the cast fails. Each GetValue call draws a new random prime as the
/// private value and derives the public value from it.
/// </summary>
internal sealed class ReaderAdapter : IValueHolder4
{
    private KeyGenSettings _settings;

    public void SetValue(CountedItem item)
    {
        _settings = (KeyGenSettings)item;
    }

    public QueryPair GetValue()
    {
        DualKeyPair parameters = _settings.GetParameters();
        RangeDescriptor2 range = new RangeDescriptor2(parameters.GetFirstKey(), parameters.GetSecondKey(), null, 0, parameters.GetKeyIndex());
        BigNumber privateValue = PrimeGenerator.GenerateRandomPrime(range, _settings.GetSource());
        return new QueryPair(
            new PublicValueKey(PrimeGenerator.ModularExponent(range, privateValue), parameters),
            new PrivateValueKey(privateValue, parameters));
    }
}
