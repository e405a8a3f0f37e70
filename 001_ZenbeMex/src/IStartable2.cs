/// <summary>
/// Exposes a single parameterless Start method that returns nothing.
/// </summary>
internal interface IStartable2
{
    void Start();
}
