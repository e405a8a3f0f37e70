/// <summary>
/// ITextMapper extension that also returns a KeyPart through GetResult.
/// </summary>
internal interface IResultMapper : ITextMapper
{
    KeyPart GetResult();
}
