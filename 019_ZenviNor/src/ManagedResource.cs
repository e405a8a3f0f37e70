/*
 * Abstract resource exposing a DisposableResource handle, with cloning and disposal left to
 * subclasses.
 */
using System;

abstract class ManagedResource: ICloneable, IDisposable
{
    public abstract DisposableResource GetHandle();

    public abstract object Clone();

    public abstract void Dispose();
}
