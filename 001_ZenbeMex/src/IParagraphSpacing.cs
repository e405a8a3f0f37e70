/// <summary>
/// Returns the ILineSpacing for an index.
/// </summary>
internal interface IParagraphSpacing
{
    ILineSpacing GetSpacing(int index);
}
