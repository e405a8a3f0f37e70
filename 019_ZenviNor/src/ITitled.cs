/// <summary>
/// Gets and sets a title string; the getter is named GetTitle4.
/// </summary>
interface ITitled
{
    string GetTitle4();

    void SetTitle(string title);
}
