internal sealed partial class HashProvider : IHashProvider
{
    /// <summary>
    /// Readonly, so this reference can be set only while an instance is constructed.
    /// </summary>
    private readonly int[] excludedCodes;
}
