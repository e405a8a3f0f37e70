/*
 * Sets the base message from a StringTable2 lookup, and adds no other behaviour.
 */
namespace ZenbeMex
{
    internal sealed class ErrorStub : DefaultLayoutBase
    {
        internal ErrorStub()
            : base(StringTable2.Lookup(-2076438915))
        {
        }
    }
}
