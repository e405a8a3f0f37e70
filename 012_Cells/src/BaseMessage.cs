/// <summary>
/// Exposes a connection's header, randomness, keys, two channels and user state, plus Encrypt
/// taking a label, a seed and a length.
/// </summary>
internal interface BaseMessage
{
    HeaderBlock4 Header();
    RandomSource3 Random();
    Frame Keys();
    bool IsServer();
    Channel Outbound();
    Channel Inbound();
    IKeyProvider Transform();
    object UserState();
    void SetUserState(object state);
    byte[] Encrypt(string label, byte[] seed, int length);
}
