/// <summary>
/// The parameters a buffer codec is initialized with (a key, or a key with its starting bytes).
/// </summary>
internal interface ByteSource
{
}
