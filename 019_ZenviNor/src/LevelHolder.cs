/// <summary>
/// Holds a single integer level behind a getter and setter.
/// </summary>
internal sealed class LevelHolder : Element5
{
    private int level;

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }
}
