/// <summary>
/// Builds a prefix of six random capital letters and a plus sign. NextDouble times 26 plus 65
/// truncates to a code from 'A' to 'Z', and WithRandomPrefix places the prefix before a name, as in
/// ABCDEF+name.
/// </summary>
internal sealed class TokenGenerator
{
    private static System.Random random;
    static TokenGenerator()
    {
        random = new System.Random();
    }
    public static string WithRandomPrefix(string name)
    {
        string prefix = CreateRandomPrefix();
        return prefix + name;
    }
    public static string CreateRandomPrefix()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < 6; i++)
        {
            builder.Append((char)(random.NextDouble() * 26d + 65d));
        }
        builder.Append('+');
        return builder.ToString();
    }
}
