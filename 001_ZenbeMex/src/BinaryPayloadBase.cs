/// <summary>
/// Abstract base whose subclasses return their raw payload bytes from GetPayload.
/// </summary>
internal abstract class BinaryPayloadBase : AsymmetricKey, IPayloadProvider
{
    public abstract byte[] GetPayload();

    internal BinaryPayloadBase(bool stream)
        : base(stream) { }
}
