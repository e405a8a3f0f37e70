/*
 * Wraps the ContextBase copy constructor and adds nothing beyond the type.
 */
using System.Runtime.CompilerServices;

internal sealed class UqCopy : ContextBase 
{
    internal UqCopy(ContextBase source) : base(source) 
    {
    }

}
