/*
 * Disposable source that returns whole byte arrays through two separate read methods.
 */
using System;

internal interface IBufferSource : IDisposable
{
    byte[] ReadBuffer();

    byte[] ReadBufferAlt();
}
