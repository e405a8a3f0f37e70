/// <summary>
/// Keeps a two-way mapping between names and integer codes: ids answers name lookups and names
/// answers code lookups, and Add fills both. int.MinValue serves as the "missing" result in both
/// directions. Count and ContainsCode consult only ids.
/// </summary>
internal sealed class NameCodeTable
{
    private readonly BookmarkIds ids;
    private readonly IndexedList<string> names;
    public NameCodeTable() : this(true) { }

    public NameCodeTable(bool flag) : base()
    {
        this.ids = new BookmarkIds(flag);
        this.names = new IndexedList<string>();
    }

    public void Add(string name, int code)
    {
        this.ids.dglr(name, code);
        this.names.abea(code, name);
    }

    /// <summary>
    /// Same as the other Add overload with the arguments in the opposite order.
    /// </summary>
    public void Add(int code, string name) { Add(name, code); }

    public int GetCodeOrMissing(string name) { return GetCodeOr(name, int.MinValue); }

    public int GetCodeOr(string name, int defaultValue) { return Fallback2.dssh(GetCode(name), defaultValue); }

    public int GetCode(string name)
    {
        // A null name returns the missing marker without querying ids.
        if (name == null)
            return int.MinValue;

        int value = this.ids[name];
        // When dglt reports the stored value as absent, it is replaced by int.MinValue, so callers
        // see a single marker.
        return BookmarkIds.dglt(value) ? int.MinValue : value;
    }

    public string GetNameOrMissing(int code) { return GetNameOr(code, (string)null); }

    public string GetNameOr(int code, string defaultValue) { return Fallback2.dssh(GetName(code), defaultValue); }

    public string GetName(int code)
    {
        // The marker code is never looked up in names.
        if (IsMissing(code))
            return null;

        return this.names.abed(code) ? this.names[code] : null;
    }

    public static bool IsMissing(int code) { return code == int.MinValue; }

    public int Count() { return this.ids.dglw(); }

    public bool ContainsCode(int code) { return this.ids.dgls(code); }
}
