/// <summary>
/// Transforms one string, a file name, into another string.
/// </summary>
internal interface ITextTransform
{
    string Transform(string fileName);
}
