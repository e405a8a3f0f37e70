/// <summary>
/// Returns no transformable source for any filter, always yielding null.
/// </summary>
internal static class NullSourceFactory
{
    public static ITransformable Create(ImageFilter filter)
    {
        return null;
    }
}
