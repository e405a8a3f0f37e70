/// <summary>
/// Static constants: an opening svg tag fragment that follows a line break, a closing svg tag
/// stored under two names, and the counts 26 and 10.
/// </summary>
[Label]
internal sealed class ConfigConstants2
{
    private ConfigConstants2()
    {
    }

    public static readonly string primaryKey = "\r\n<svg ";
    public static readonly string secondaryKey = "</svg>";
    public static readonly string tertiaryKey = "</svg>";
    public static readonly int letterCount = 26;
    public static readonly int digitCount = 10;
}
