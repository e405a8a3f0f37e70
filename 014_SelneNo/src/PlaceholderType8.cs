/// <summary>
/// Has no members; only its type and the Label attribute are visible.
/// </summary>
[Label]
internal sealed class PlaceholderType8
{
    public PlaceholderType8()
    {
    }
} //end class PlaceholderType8
