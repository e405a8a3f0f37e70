/// <summary>
/// Holds a fixed sequence of thirty names. Each name is looked up from the string table by a
/// numeric key when an instance is built, and is appended to the inherited items list in the order
/// shown. Every new instance repeats these thirty lookups. Inserting or removing a key shifts the
/// position of each name after it.
/// </summary>
internal class EncodedNameList : StringCollectionBase
{
    public EncodedNameList()
    {
        this.items.AddRange(new string[]
        {
            StringTable.GetString(1522937477),
            StringTable.GetString(1522936085),
            StringTable.GetString(1522936069),
            StringTable.GetString(1522926272),
            StringTable.GetString(1522562996),
            StringTable.GetString(1522562962),
            StringTable.GetString(1522938718),
            StringTable.GetString(1522936267),
            StringTable.GetString(1522936224),
            StringTable.GetString(1522936221),
            StringTable.GetString(1522936204),
            StringTable.GetString(1522935929),
            StringTable.GetString(1522561775),
            StringTable.GetString(1523536514),
            StringTable.GetString(1523535213),
            StringTable.GetString(1522935902),
            StringTable.GetString(1522690880),
            StringTable.GetString(1522562946),
            StringTable.GetString(1522562683),
            StringTable.GetString(1522562643),
            StringTable.GetString(1522562597),
            StringTable.GetString(1523535187),
            StringTable.GetString(1522562638),
            StringTable.GetString(1522562977),
            StringTable.GetString(1522561586),
            StringTable.GetString(1522935284),
            StringTable.GetString(1522935205),
            StringTable.GetString(1522935181),
            StringTable.GetString(1522934817),
            StringTable.GetString(1522947779)
        });
    }
}
