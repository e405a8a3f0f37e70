/// <summary>
/// Contract that creates an IStreamBuffer2 or an IStringWriter, each from a KeyContext.
/// </summary>
internal interface IFactory
{
    IStreamBuffer2 Create(KeyContext af);

    IStringWriter CreateAsync(KeyContext af);
}
