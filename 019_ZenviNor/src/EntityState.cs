/// <summary>
/// Holds four independent values (a format tag, an index, a count and a level), each with a plain
/// getter and setter that store the value as given, negatives included.
/// </summary>
internal sealed class EntityState : ContextBase {
    private ImageFormatKind tag;
    private int index;
    private int count;
    private int level;
    public ImageFormatKind GetTag() {
        return this.tag;
    }
    public void SetTag(ImageFormatKind value) {
        this.tag = value;
    }
    public int GetIndex() {
        return this.index;
    }
    public void SetIndex(int value) {
        this.index = value;
    }
    public int GetCount() {
        return this.count;
    }
    public void SetCount(int value) {
        this.count = value;
    }
    public int GetLevel() {
        return this.level;
    }
    public void SetLevel(int value) {
        this.level = value;
    }
}
