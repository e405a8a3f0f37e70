// ReSharper disable once CheckNamespace
internal abstract class NamedValueSet
{
    /// <summary>
    /// The constructor is protected and the class is abstract, so the set is never instantiated
    /// directly; members are reached only through the static fields.
    /// </summary>
    protected NamedValueSet()
    {
    }

    /// <summary>
    /// Static readonly fields are set once, in declaration order, when the type is first used; a
    /// throwing StringTable.Get here fails type initialization and makes every field unusable.
    /// </summary>
    public static readonly NamedValue Value01 = new NamedValue(StringTable.Get(-612749605));
    public static readonly NamedValue Value02 = new NamedValue(StringTable.Get(-612749627));
    public static readonly NamedValue Value03 = new NamedValue(StringTable.Get(-612749777));
    public static readonly NamedValue Value04 = new NamedValue(StringTable.Get(-612749813));
    public static readonly NamedValue Value05 = new NamedValue(StringTable.Get(-612749719));
    public static readonly NamedValue Value06 = new NamedValue(StringTable.Get(-612749741));
    public static readonly NamedValue Value07 = new NamedValue(StringTable.Get(-612749892));
    public static readonly NamedValue Value08 = new NamedValue(StringTable.Get(-612749925));
    public static readonly NamedValue Value09 = new NamedValue(StringTable.Get(-612749948));
    public static readonly NamedValue Value10 = new NamedValue(StringTable.Get(-612749853));
    public static readonly NamedValue Value11 = new NamedValue(StringTable.Get(-612749888));
    /// <summary>
    /// Keys are not in ascending order, so a new value must take its key from the table rather than
    /// from the neighbouring numbers.
    /// </summary>
    public static readonly NamedValue Value12 = new NamedValue(StringTable.Get(-612750047));
    public static readonly NamedValue Value13 = new NamedValue(StringTable.Get(-612750066));
    public static readonly NamedValue Value14 = new NamedValue(StringTable.Get(-612749969));
    public static readonly NamedValue Value15 = new NamedValue(StringTable.Get(-612750001));
    public static readonly NamedValue Value16 = new NamedValue(StringTable.Get(-612750161));
    public static readonly NamedValue Value17 = new NamedValue(StringTable.Get(-612750193));
    public static readonly NamedValue Value18 = new NamedValue(StringTable.Get(-612750097));
    public static readonly NamedValue Value19 = new NamedValue(StringTable.Get(-612750129));
    public static readonly NamedValue Value20 = new NamedValue(StringTable.Get(-612750289));
    public static readonly NamedValue Value21 = new NamedValue(StringTable.Get(-612750321));
    public static readonly NamedValue Value22 = new NamedValue(StringTable.Get(-612750225));
    public static readonly NamedValue Value23 = new NamedValue(StringTable.Get(-612750264));
}
