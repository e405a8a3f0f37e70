/*
 * Declares an empty abstract base class with only a protected parameterless constructor.
 */
namespace ZenbeMex.Bidi
{
    internal abstract class JF2
    {
        protected JF2()
        {
        }
    }
}
