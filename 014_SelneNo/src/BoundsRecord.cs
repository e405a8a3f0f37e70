/// <summary>
/// A serializable rectangle stored as four integer edges with plain getters and setters; nothing
/// here checks that right is at least left or that bottom is at least top.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class BoundsRecord
{
    [Serialized]
    private int left;
    [Serialized]
    private int top;
    [Serialized]
    private int right;
    [Serialized]
    private int bottom;

    /// <summary>
    /// Parameterless constructor used by the serializer; every edge starts at zero.
    /// </summary>
    [DefaultConstructor]
    public BoundsRecord()
    {
    }

    public int GetLeft()
    {
        return this.left;
    }

    public void SetLeft(int value)
    {
        this.left = value;
    }

    public int GetTop()
    {
        return this.top;
    }

    public void SetTop(int value)
    {
        this.top = value;
    }

    public int GetRight()
    {
        return this.right;
    }

    public void SetRight(int value)
    {
        this.right = value;
    }

    public int GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(int value)
    {
        this.bottom = value;
    }
}
