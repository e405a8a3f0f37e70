/// <summary>
/// Holds a title string that is read through GetTitle and replaced through SetTitle.
/// </summary>
internal interface IKeyed
{
    string GetTitle();
    void SetTitle(string p0);
}
