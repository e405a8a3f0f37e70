/// <summary>
/// Name accessor pair: GetName reads the name and SetName7 assigns it.
/// </summary>
interface INameHolder
{
    string GetName();
    void SetName7(string name);
}
