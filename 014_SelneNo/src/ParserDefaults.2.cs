/// <summary>
/// Holds fixed values: two text constants, a Windows font directory path and two integer limits.
/// The class cannot be instantiated.
/// </summary>
[Label]
internal sealed class ParserDefaults
{
    private ParserDefaults()
    {
    }

    public static readonly string FirstText = "ಅಂ਄அం";

    public static readonly string SecondText = "ಅಂ਄அం";

    public static readonly string ThirdText = @"C:\Windows\Fonts\";

    public static readonly int FirstLimit = 0x1a;

    public static readonly int SecondLimit = 0x0a;
}
