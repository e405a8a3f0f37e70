/// <summary>
/// Creates an ITagSource from a string and a byte array.
/// </summary>
internal interface IPayloadFactory
{
    ITagSource CreatePayload(string p0, byte[] p1);
}
