/// <summary>
/// Declares thirty-eight abstract string getters for subclasses to supply. It also adds shared
/// helpers: three static checks, each comparing a name with two pooled strings, and two instance
/// methods that return fixed pooled strings.
/// </summary>
internal abstract class TokenProvider
{
    internal abstract string GetToken01();
    internal abstract string GetToken02();
    internal abstract string GetToken03();
    internal abstract string GetToken04();
    internal abstract string GetToken05();
    internal abstract string GetToken06();
    internal abstract string GetToken07();
    internal abstract string GetToken08();
    internal abstract string GetToken09();
    internal abstract string GetToken10();
    internal abstract string GetToken11();
    internal abstract string GetToken12();
    internal abstract string GetToken13();
    internal abstract string GetToken14();
    internal abstract string GetToken15();
    internal abstract string GetToken16();
    internal abstract string GetToken17();
    internal abstract string GetToken18();
    internal abstract string GetToken19();
    internal abstract string GetToken20();
    internal abstract string GetToken21();
    internal abstract string GetToken22();
    internal abstract string GetToken23();
    internal abstract string GetToken24();
    internal abstract string GetToken25();
    internal abstract string GetToken26();
    internal abstract string GetToken27();
    internal abstract string GetToken28();
    internal abstract string GetToken29();
    internal abstract string GetToken30();
    internal abstract string GetToken31();
    internal abstract string GetToken32();
    internal abstract string GetToken33();
    internal abstract string GetToken34();
    internal abstract string GetToken35();
    internal abstract string GetToken36();
    internal abstract string GetToken37();
    internal abstract string GetToken38();

    /// <summary>
    /// Returns true only on an exact match, because string equality here is ordinal and
    /// case-sensitive; the other two checks behave the same way.
    /// </summary>
    internal static bool IsFirstReservedName(string name)
    {
        return name == StringPool.Lookup(-187923158) || name == StringPool.Lookup(-187923006);
    }

    internal static bool IsSecondReservedName(string name)
    {
        return name == StringPool.Lookup(-187923050) || name == StringPool.Lookup(-187923423);
    }

    internal static bool IsThirdReservedName(string name)
    {
        return name == StringPool.Lookup(-187923220) || name == StringPool.Lookup(-187923270);
    }

    /// <summary>
    /// Returns the same pooled string on every call, whatever tokens the subclass supplies.
    /// </summary>
    internal string GetFirstNameText()
    {
        return StringPool.Lookup(-187922612);
    }

    internal string GetSecondNameText()
    {
        return StringPool.Lookup(-187922677);
    }
}
