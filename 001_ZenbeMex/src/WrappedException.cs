/*
 * An exception that carries an inner exception under a fixed StringTable message.
 */
using System;

internal sealed class WrappedException : Exception
{
    public WrappedException(Exception innerException)
      : base(StringTable.cgza(1247607655), innerException)
    {
    }
}
