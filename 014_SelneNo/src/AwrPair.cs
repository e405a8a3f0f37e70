/// <summary>
/// Carries two TypedRecord values together. Create passes both to the private constructor, and no
/// member changes them afterwards; GetFirst and GetSecond return them as given, nulls included.
/// </summary>
internal sealed class AwrPair
{
    private TypedRecord path;
    private TypedRecord pathForPoints;

    private AwrPair(TypedRecord currentPath, TypedRecord currentPathForPoints)
    {
        path = currentPath;
        pathForPoints = currentPathForPoints;
    }

    internal static AwrPair Create(TypedRecord currentPath, TypedRecord currentPathForPoints)
    {
        return new AwrPair(currentPath, currentPathForPoints);
    }

    public TypedRecord GetFirst()
    {
        return this.path;
    }

    public TypedRecord GetSecond()
    {
        return this.pathForPoints;
    }
}
