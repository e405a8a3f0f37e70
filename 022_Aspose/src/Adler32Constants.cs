/// <summary>
/// Holds a private static modulus of 65521 and a maximum block length of 5552.
/// </summary>
internal sealed class Adler32Constants
{
    static int modulus = 65521;
    static int maxBlockLength = 5552;
    public Adler32Constants()
    {
    }
}
