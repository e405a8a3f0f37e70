/*
 * Event arguments with a private codec factory field that the constructor leaves null.
 */
using System;

internal sealed class ProgressEventArgs : EventArgs
{
    private CodecFactoryBase factory;
    public ProgressEventArgs()
    {
    }
}
