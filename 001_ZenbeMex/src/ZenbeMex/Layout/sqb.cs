/*
 * Empty abstract base whose internal constructor limits derivation to this assembly.
 */
namespace ZenbeMex.Layout
{
    abstract class Sqb
    {
        internal Sqb()
        {
        }
    }
}
