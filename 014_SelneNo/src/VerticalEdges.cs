/// <summary>
/// Opt-in Json container for top and bottom IFloatScaler arrays; only the two marked fields are
/// serialized, and the constructor takes bottom before top.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class VerticalEdges
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    internal IFloatScaler[] Top;

    [Newtonsoft.Json.JsonPropertyAttribute]
    internal IFloatScaler[] Bottom;

    public VerticalEdges(IFloatScaler[] bottom, IFloatScaler[] top)
    {
        this.Bottom = bottom;
        this.Top = top;
    }
}
