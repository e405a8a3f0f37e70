/// <summary>
/// Pairs a name with two ChangeList values. The constructor stores them unchanged and the getters
/// return them, so null arguments come back as null.
/// </summary>
internal sealed class FieldResult2
{
    private readonly string name;
    private readonly ChangeList first;
    private readonly ChangeList second;

    internal FieldResult2(string name, ChangeList first, ChangeList second)
    {
        this.name = name;
        this.first = first;
        this.second = second;
    }

    internal string GetName()
    {
        return name;
    }

    internal ChangeList GetFirst()
    {
        return first;
    }

    internal ChangeList GetSecond()
    {
        return second;
    }
}
