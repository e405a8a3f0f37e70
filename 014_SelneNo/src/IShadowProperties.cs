/// <summary>
/// Exposes a shadow's integer size and radius as read-only properties.
/// </summary>
internal interface IShadowProperties
{
    int Size
    {
        get;
    }

    int Radius
    {
        get;
    }
}
