/*
 * A serializable exception whose UnwrapInner returns its InnerException unchanged.
 */
using System;

[Serializable]
internal class WrapperException : Exception
{
    public Exception UnwrapInner() { return this.InnerException; }
}
