/*
 * One shared ada instance, since the constructor is private, whose ada1RIa returns null and whose
 * ada1RIb returns Kha.a.
 */
using ZenbeMex;

internal sealed class UnsupportedMarkup : ada
{
    private UnsupportedMarkup()
    {
    }

    internal static readonly UnsupportedMarkup Instance = new UnsupportedMarkup();

    public Inline ada1RIa()
    {
        return null;
    }

    public dda ada1RIb()
    {
        return Kha.a;
    }
}
