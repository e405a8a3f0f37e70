/// <summary>
/// Holds one name string through a getter and a setter.
/// </summary>
internal interface IDateNode
{
    string GetName();
    void SetName(string name);
}
