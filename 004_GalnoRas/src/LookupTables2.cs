/// <summary>
/// Static class that exposes one shared read-only integer array named Values.
/// </summary>
internal static class LookupTables2
{
	internal static readonly int[] Values;
}
