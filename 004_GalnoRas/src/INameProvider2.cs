/// <summary>
/// Supplies a string Name.
/// </summary>
internal interface INameProvider2
{
    string Name();
}
