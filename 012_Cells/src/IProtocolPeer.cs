/*
 * Connection endpoint contract: attach a handler, close, track connection state, create content
 * and handles, raise failures and alerts, and flush.
 */
using System;

internal interface IProtocolPeer
{
    void Attach(ProtocolHandler handler);
    void Close();
    bool IsClosed();
    bool IsConnected();
    void SetConnected(bool connected);
    Codec CreateDefaultContent();
    IBlockCodec CreateHandle();
    void Fail(byte level, byte description, string message, Exception cause);
    void SendAlert(byte level, byte description);
    void Flush();
}
