using System.Security.Cryptography;

/// <summary>
/// Cryptographically strong random bytes for keys, salts and padding.
/// </summary>
internal class RandomSource
{
    private readonly RandomNumberGenerator generator = RandomNumberGenerator.Create();

    internal virtual void NextBytes(byte[] buffer)
    {
        lock (generator)
            generator.GetBytes(buffer);
    }
}

/// <summary>
/// Cryptographically strong random bytes for keys, salts and padding.
/// </summary>
internal class RandomSource3
{
    private readonly RandomNumberGenerator generator = RandomNumberGenerator.Create();

    internal virtual void NextBytes(byte[] buffer)
    {
        lock (generator)
            generator.GetBytes(buffer);
    }
}
