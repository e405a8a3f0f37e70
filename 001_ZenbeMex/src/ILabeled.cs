/// <summary>
/// Supplies a string label, the same method that IHashable declares.
/// </summary>
internal interface ILabeled
{
    string Label();
}
