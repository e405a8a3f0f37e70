/// <summary>
/// Static class, so it can't be instantiated or used as an instance type.
/// </summary>
internal static class PointConverters
{
}
