/*
 * Sealed Ilb subtype; its constructor only passes the string value on.
 */
namespace ZenbeMex;

internal sealed class Nob : Ilb
{
    public Nob(string value)
        : base(value)
    {
    }
}
