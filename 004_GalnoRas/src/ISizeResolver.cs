/// <summary>
/// Resolves an int from either a SignatureOperation2 or a PreviewProcessor.
/// </summary>
internal interface ISizeResolver
{
    int Resolve(SignatureOperation2 p0);

    int Resolve(PreviewProcessor p0);
}
