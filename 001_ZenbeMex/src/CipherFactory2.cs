/// <summary>
/// Hands out CipherImplementation instances: the shared ayrd instance, or a new one built from a
/// CipherKey or from components wrapped into one.
/// </summary>
internal abstract class CipherFactory2 : TextEncoderBase
{
    protected CipherFactory2()
    {
    }
    public static CipherFactory2 Default()
    {
        return CipherImplementation.ayrd;
    }
    public static CipherFactory2 Create(CipherKey key)
    {
        return new CipherImplementation(key);
    }
    public static CipherFactory2 CreateFromComponents(KeyComponent[] components)
    {
        return new CipherImplementation(new CipherKey(components));
    }
}
