/// <summary>
/// Single-method contract that writes a whole DocumentBase; the target and format of the output
/// belong to the implementer.
/// </summary>
internal interface IBlockWriter
{
    void Write(DocumentBase document);
}
