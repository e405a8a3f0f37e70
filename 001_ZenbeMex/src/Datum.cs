/// <summary>
/// Abstract value holder with an integer id; subclasses implement getting, setting, merging and
/// cloning.
/// </summary>
internal abstract class Datum {
    private readonly int id;
    private System.Type valueType;
    public abstract object GetValue();
    public abstract void SetValue(object value);
    public abstract Datum Merge(Datum other);
    public abstract Datum Clone();
    protected Datum(int id) {
        this.id = id;
    }
}
