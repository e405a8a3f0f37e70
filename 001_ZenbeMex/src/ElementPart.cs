/// <summary>
/// Stores a name set by subclasses, which implement Apply to write through an IBinaryWriter, and
/// offers static factories for document properties. CreateProperty first resolves the field kind:
/// when e is false, Kind9 through Kind11 become None and give null. Otherwise the kind maps to a
/// table string through GetKindText, where None and unknown values share one string. For example,
/// Kind10 gives null when e is false and a property when e is true. DocumentTypeProperty gives one
/// of two values under the same key for Document or Template, and null otherwise.
/// </summary>
internal abstract class ElementPart
{
    private readonly string name;
    public abstract void Apply(IBinaryWriter p0);
    protected ElementPart(string d)
    {
        name = d;
    }
    public static CustomProperty CreateProperty(FieldKind6 d, bool e)
    {
        FieldKind6 x = ResolveKind(d, e);
        if (x == FieldKind6.None)
        {
            return null;
        }
        return new CustomProperty(StringTable2.Lookup(-2076954487), GetKindText(x));
    }
    private static FieldKind6 ResolveKind(FieldKind6 d, bool e)
    {
        if (e)
        {
            return d;
        }
        if (d >= FieldKind6.Kind9 && d <= FieldKind6.Kind11)
        {
            return FieldKind6.None;
        }
        return d;
    }
    private static string GetKindText(FieldKind6 d)
    {
        switch (d)
        {
            case FieldKind6.None:
                return StringTable2.Lookup(-2076954436);
            case FieldKind6.Kind1:
                return StringTable2.Lookup(-2076954456);
            case FieldKind6.Kind2:
                return StringTable2.Lookup(-2076954407);
            case FieldKind6.Kind3:
                return StringTable2.Lookup(-2076954417);
            case FieldKind6.Kind4:
                return StringTable2.Lookup(-2076954371);
            case FieldKind6.Kind5:
                return StringTable2.Lookup(-2076954397);
            case FieldKind6.Kind6:
                return StringTable2.Lookup(-2076953839);
            case FieldKind6.Kind7:
                return StringTable2.Lookup(-2076953843);
            case FieldKind6.Kind8:
                return StringTable2.Lookup(-2076953793);
            case FieldKind6.Kind9:
                return StringTable2.Lookup(-2076953815);
            case FieldKind6.Kind10:
                return StringTable2.Lookup(-2076953768);
            case FieldKind6.Kind11:
                return StringTable2.Lookup(-2076953783);
            default:
                return StringTable2.Lookup(-2076954436);
        }
    }
    public static CustomProperty DocumentTypeProperty(DocTypeCode d)
    {
        switch (d)
        {
            case DocTypeCode.Document:
                return new CustomProperty(StringTable2.Lookup(-2076953730), StringTable2.Lookup(-2076953747));
            case DocTypeCode.Template:
                return new CustomProperty(StringTable2.Lookup(-2076953730), StringTable2.Lookup(-2076953697));
            case DocTypeCode.None:
            default:
                return null;
        }
    }
    public static ExtendedProperty ToExtendedProperty(Context3 d)
    {
        return new ExtendedProperty(StringTable2.Lookup(-2076951933), d.GetValue());
    }
    protected string GetName()
    {
        return name;
    }
}
