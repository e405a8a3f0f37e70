/*
 * Wraps a stream as a synchronized stream, optionally leaving the underlying stream open, and
 * reads and writes packets.
 */
using System;
using System.IO;

internal interface IXmpReaderFactory {
    SynchronizedStream ReadFrom(Stream stream, Boolean leaveOpen);
    SynchronizedStream ReadPacket(Stream stream);
    void WritePacket(SynchronizedStream stream);
}
