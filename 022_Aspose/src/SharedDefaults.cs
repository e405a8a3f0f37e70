/// <summary>
/// Static defaults: a BigNumber of 65537 and one shared RandomSource, both created once at type
/// initialisation.
/// </summary>
internal static class SharedDefaults
{
    private static readonly BigNumber publicExponent = BigNumber.hkq(65537ul);
    private static readonly RandomSource random = new RandomSource();
}
