/// <summary>
/// Item kind whose Score is the fixed value 173.
/// </summary>
internal sealed class PrimaryRule : ItemKindBase
{
    internal override double Score
    {
        get { return 173; }
    }
}
