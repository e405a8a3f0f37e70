/// <summary>
/// Wraps an integer level, with shared Low, Medium and High instances holding 1, 2 and 3.
/// </summary>
internal sealed class DetailLevel {
    private int level;
    public DetailLevel(int value) {
        level = value;
    }
    public static readonly DetailLevel Low = new DetailLevel(1);
    public static readonly DetailLevel Medium = new DetailLevel(2);
    public static readonly DetailLevel High = new DetailLevel(3);
    public int GetLevel() {
        return level;
    }
}
