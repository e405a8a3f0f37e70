/*
 * Exception whose message is always the same StringTable2 entry; its constructor takes no
 * arguments.
 */
namespace ZenbeMex
{
    internal sealed class NamedBase : ExceptionBase
    {
        internal NamedBase()
            : base(StringTable2.Lookup(-2076441785))
        {
        }
    }
}
