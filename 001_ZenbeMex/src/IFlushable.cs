/// <summary>
/// Single parameterless Flush, the type IDocumentPart2.Update accepts.
/// </summary>
internal interface IFlushable
{
    void Flush();
}
