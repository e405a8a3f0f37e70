/// <summary>
/// Holds a struct id, a value and an optional tag, all settable after construction. Only the
/// three-argument constructor passes the value to Guard.ThrowIfNull. ToString prints "[id] value",
/// so id 5 with value "x" gives "[5] x".
/// </summary>
internal class TaggedValue<T0, T1>
  where T0 : struct
{
    private T0 id;
    private T1 value;
    private object tag;

    protected TaggedValue(T0 id, T1 value)
    {
        this.Id(id);
        this.Value(value);
    }

    protected TaggedValue(T0 id, T1 value, object tag)
    {
        Guard.ThrowIfNull(value, "object");
        this.Id(id);
        this.Value(value);
        this.Tag(tag);
    }

    public T0 Id() => this.id;

    public void Id(T0 obj) => this.id = obj;

    public T1 Value() => this.value;

    public void Value(T1 obj) => this.value = obj;

    public object Tag() => this.tag;

    public void Tag(object obj) => this.tag = obj;

    public override string ToString()
    {
        string format = "[{0}] {1}";
        object obj = this.Id();
        return string.Format(format, obj, (object)this.Value());
    }
}
