/*
 * Event argument type that adds no data to EventArgs.
 */
using System;

internal class EmptyEventArgs : EventArgs
{
    public EmptyEventArgs()
    {
    }
}
