/// <summary>
/// Contract that returns an int id and a string description for an optional id.
/// </summary>
internal interface IDescriptor
{
    int GetId();
    string Describe(int? id);
}
