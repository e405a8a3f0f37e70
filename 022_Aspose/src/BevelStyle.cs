/// <summary>
/// Five bevel styles, backed by the int values zero through four.
/// </summary>
internal enum BevelStyle : int
{
    OuterBevel = 0,
    InnerBevel = 1,
    Emboss = 2,
    PillowEmboss = 3,
    StrokeEmboss = 4,
}
