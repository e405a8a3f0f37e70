/// <summary>
/// Holds a title and an integer position. Both are set once in the constructor through private
/// setters and can only be read back through the public getters.
/// </summary>
internal sealed class TitledPosition
{
    private string title;
    private int position;
    public TitledPosition(string title, int position)
    {
        SetTitle(title);
        SetPosition(position);
    }
    public string GetTitle()
    {
        return title;
    }

    private void SetTitle(string value)
    {
        title = value;
    }
    public int GetPosition()
    {
        return position;
    }

    private void SetPosition(int value)
    {
        position = value;
    }
}
