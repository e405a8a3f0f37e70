/*
 * Builds an encryption context for an asymmetric key, either from the key's own info or with the
 * key protected by a password under a named algorithm. The constructor chosen decides which path
 * GetContext takes. Password, random source and iteration count come from the setters, which must
 * be called before GetContext to take effect.
 */
using System;

/// <summary>
/// Builds the encryption context for a key, optionally protected by a password.
/// </summary>
internal sealed class Encryptor4 : IContextProvider2
{
    private char[] m_password;
    private string m_algorithm;
    private int m_iterationCount;
    private AsymmetricKey m_key;
    private RandomSource m_random;

    public Encryptor4(AsymmetricKey key)
    {
        m_key = key;
    }

    public Encryptor4(AsymmetricKey key, string algorithm)
    {
        m_key = key;
        m_algorithm = algorithm;
        // Only this constructor sets a default of 2048 iterations, and SetIterationCount can
        // replace it.
        m_iterationCount = 2048;
    }

    public static readonly string ConstantOne = StyleKeys.StyleKey146.DottedValue();
    public static readonly string ConstantTwo = StyleKeys.StyleKey147.DottedValue();
    public static readonly string ConstantThree = StyleKeys.StyleKey148.DottedValue();
    public static readonly string ConstantFour = StyleKeys.StyleKey149.DottedValue();
    public static readonly string ConstantFive = StyleKeys.StyleKey150.DottedValue();
    public static readonly string ConstantSix = StyleKeys.StyleKey151.DottedValue();

    public void SetRandomSource(RandomSource random)
    {
        m_random = random;
    }

    public void SetPasswordChars(char[] password)
    {
        m_password = password;
    }

    public void SetIterationCount(int count)
    {
        m_iterationCount = count;
    }

    public EncryptionContext GetContext()
    {
        EncryptionInfo info;
        // Without an algorithm, the password, salt and iteration count are not used.
        if (m_algorithm == null)
        {
            info = KeyInfoFactory.Create(m_key);
            return new EncryptionContext(StringTable.GetString(1246133425), info.ToByteArray());
        }

        // Each call draws a new 20-byte salt. A missing random source is replaced through
        // ObjectFactory.EnsureDefault and kept in the field for later calls.
        byte[] salt = new byte[20];
        m_random = ObjectFactory.EnsureDefault(m_random);
        m_random.NextBytes(salt);
        try
        {
            EncodedKeyPair protector = ProtectorFactory.CreateProtector(m_algorithm, m_password, salt, m_iterationCount, m_key);
            return new EncryptionContext(StringTable.GetString(1246133734), protector.ToByteArray());
        }
        catch (Exception ex)
        {
            // Any failure while building the protector is rethrown wrapped, with the original as
            // the inner exception.
            throw new WrappedException2(StringTable.GetString(1246130691), ex);
        }
    }
}
