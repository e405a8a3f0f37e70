/*
 * Declares a sealed tCy subclass whose constructor adds nothing to the base.
 */
namespace ZenbeMex
{
    internal sealed class DefaultTCy : tCy
    {
        public DefaultTCy()
        {
        }
    }
}
