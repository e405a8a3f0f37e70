/// <summary>
/// Declares a sealed mb subtype with an internal parameterless constructor and a private
/// two-argument one.
/// </summary>
internal sealed class ScriptEntry : mb
{
    internal ScriptEntry()
    {
    }

    private ScriptEntry(string a, ahz b)
        : base(a, b)
    {
    }
}
