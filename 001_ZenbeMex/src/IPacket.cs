/// <summary>
/// Exposes a packet's header, trailer and body, a completion flag, EffectFormat items with first,
/// second and third accessors, two IEncryptionKey values and a context object. Header and Trailer
/// also have overloads that return byte arrays.
/// </summary>
internal interface IPacket
{
    IBitSetReader Header();

    IBytesSource Trailer();

    BodyBlock Body();

    bool IsComplete();

    EffectFormat[] Items();

    EffectFormat First();

    EffectFormat Second();

    EffectFormat Third();

    IEncryptionKey Map();

    IEncryptionKey Table();

    object Context();

    void Header(object value);

    byte[] Header(int index);

    byte[] Header(string name, byte[] data, int offset);

    byte[] Trailer(string name, byte[] data, int offset);
}
