/// <summary>
/// Stores kerning pairs for binary serialization, and the private parameterless constructor serves
/// the serializer.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class KerningTable
{
    [SerializedAttribute]
    internal CharFilter[] pairs;

    [DefaultConstructorAttribute]
    private KerningTable()
    {
    }

    internal KerningTable(CharFilter[] pairs)
    {
        this.pairs = pairs;
    }

    internal float LookupValue(int first, int second, string firstName, string secondName)
    {
        // Linear scan: the first pair that matches both characters wins, and no match gives 0.
        for (int i = 0; i < pairs.Length; ++i)
        {
            if (pairs[i].IsStartChar(first, firstName) && pairs[i].IsPartChar(second, secondName))
            {
                return pairs[i].GetTolerance();
            }
        }

        return 0f;
    }
}
