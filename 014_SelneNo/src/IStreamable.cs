/// <summary>
/// Tells whether content is loaded and loads it.
/// </summary>
internal interface IStreamable
{
    bool IsLoaded();
    void Load();
}
