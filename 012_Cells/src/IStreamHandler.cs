/*
 * Contract with several Process overloads, open and closed queries, an IStreamFilter reader
 * getter, an IPacketCodec writer getter, and Close.
 */
using System;
using System.Security.Cryptography;

internal interface IStreamHandler
{
    void Process(IDisposeHook nfs);

    void Process();

    bool IsOpen();

    bool IsClosed();

    void Process(bool value);

    IStreamFilter GetReader();

    IPacketCodec GetWriter();

    void Process(byte a, byte b, string message, Exception ex);

    void Process(byte a, byte b);

    void Close();
}
