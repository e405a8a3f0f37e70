/*
 * Disposable wrapper that reports whether it is open and exposes its underlying Stream.
 */
using System;
using System.IO;

internal interface IEntryStream : IDisposable
{
    bool GetIsOpen();

    Stream GetStream();
}
