/// <summary>
/// Contract mapping a FontSource to an EncodingInput.
/// </summary>
internal interface IResolver
{
    EncodingInput Resolve(FontSource source);
}
