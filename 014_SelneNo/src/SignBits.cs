/// <summary>
/// Sign helpers: GetSignMask returns -1 or 0, and GetSignOrOne returns -1 or 1.
/// </summary>
internal sealed class SignBits
{
    public SignBits()
    {
        
    }

    public static int GetSignMask(int i)
    {
        return i >> 31;
    }

    public static int GetSignOrOne(int i)
    {
        return (i >> 31) | 1;
    }
}
