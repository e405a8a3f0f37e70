/// <summary>
/// Maps between codes, chars and context info, and finds entries by cursor.
/// </summary>
public interface ICharMapper
{
    char GetChar(ContextInfo context);
    void Map(ushort code, char value);
    ContextInfo GetInfo(int code);
    ContextInfo Lookup(int index);
    ContextInfo Find(Cursor cursor, char value);
}
