/// <summary>
/// Non-instantiable holder of three static name strings and two integers; the fallback and
/// alternate names hold the same string.
/// </summary>
[Label]
internal sealed class FormatConstants2
{
    private FormatConstants2()
    {
    }

    public static readonly string PrimaryName = "aux.auxType";

    public static readonly string FallbackName = "urn:mpeg:hevc:2015:auxid:1";

    public static readonly string AlternateName = "urn:mpeg:hevc:2015:auxid:1";

    public static readonly int WrapWidth = 26;

    public static readonly int Indent = 10;
}
