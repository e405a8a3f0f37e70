/// <summary>
/// Resolves an ICompressor from an IEncodedPayload through one method.
/// </summary>
internal interface IBoxResolver
{
    ICompressor Resolve(IEncodedPayload am);
}
