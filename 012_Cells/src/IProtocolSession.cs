/*
 * Extends the peer with a listener, key provider, read and write channels, session id, cipher
 * suite list, version, mode, extensions and settings. Properties and extensions use non-generic
 * collections, so their contents are untyped.
 */
using System.Collections;

internal interface IProtocolSession : IProtocolPeer
{
    void SetListener(SessionListener listener);
    IKeyProvider KeyProvider();
    Channel ReadChannel();
    Channel WriteChannel();
    bool IsResumable();
    int[] CipherSuites();
    byte[] SessionId();
    IDictionary Properties();
    void SetChannel(Channel channel);
    void SetSessionId(byte[] sessionId);
    void SetVersion(int version);
    void SetMode(byte mode);
    void SetProperties(IDictionary properties);
    void SetExtensions(IList extensions);
    IDocumentSerializer Serializer();
    IStreamSource2 StreamSource();
    IList Extensions();
    void SetSettings(SessionSettings settings);
}
