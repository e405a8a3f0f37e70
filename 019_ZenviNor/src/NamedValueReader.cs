/// <summary>
/// Maps a value's short code to a CodedValue: 12 gives the Empty primitive, 35 looks up the
/// description in the subclass registry and throws when it is absent, and any other code goes to
/// the base factory.
/// </summary>
internal abstract class NamedValueReader : EntityValueFactory
{
    public abstract Registry2<CodedValue> GetRegistry();

    public override CodedValue CreateExpression(IValueAccessor val, StyleResolver resolver)
    {
        short num = val.GetShortValue();
        if (num == 12)
            return StyleCatalog.Primitives2.Empty;
        if (num != 35)
            return base.CreateExpression(val, resolver);
        CodedValue value = this.GetRegistry().Find(val.GetDescription());
        if (value == null)
            throw FromString(val.GetDescription());
        return value;
    }
}
