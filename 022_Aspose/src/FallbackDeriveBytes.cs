using System;
using System.Security.Cryptography;

/// <summary>
/// Generates a key from a password and salt using the PBKDF2 (Rfc 2898) specification,
/// falling back to a managed implementation when the platform one fails.
/// </summary>
internal sealed class FallbackDeriveBytes : DeriveBytes
{
    /// <summary>
    /// Once the platform implementation fails, every later instance in the process goes straight to
    /// the managed one.
    /// </summary>
    private static volatile bool useManaged = false;
    private DeriveBytes inner;
    private readonly byte[] password;
    private readonly byte[] salt;
    private readonly int iterations;

    public FallbackDeriveBytes(byte[] passwordBytes, byte[] salt, int iterations)
    {
        this.password = passwordBytes;
        this.salt = salt;
        this.iterations = iterations;
        if (!useManaged)
        {
            try
            {
                inner = new Rfc2898DeriveBytes(passwordBytes, salt, iterations);
            }
            catch
            {
                useManaged = true;
            }
        }

        if (inner == null)
        {
            inner = new ManagedDeriveBytes(passwordBytes, salt, iterations);
        }
    }

    public override byte[] GetBytes(int cb)
    {
        byte[] bytes = null;
        if (inner is Rfc2898DeriveBytes)
        {
            try
            {
                bytes = inner.GetBytes(cb);
            }
            catch
            {
                useManaged = true;
                inner = new ManagedDeriveBytes(password, salt, iterations);
            }
        }
        // A failure on either the constructor or GetBytes path leaves bytes null and the managed
        // implementation, built once from the stored inputs, in use, so later calls continue it.
        if (bytes == null)
        {
            bytes = inner.GetBytes(cb);
        }

        return bytes;
    }

    public override void Reset()
    {
        // Reset is unsupported, so each instance derives only one key stream.
        throw new NotSupportedException();
    }
}
