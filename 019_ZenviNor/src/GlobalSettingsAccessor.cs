/// <summary>
/// Access to the limit of the root cache node.
/// </summary>
internal static class GlobalSettingsAccessor
{
    /// <summary>
    /// Gets the limit of the root cache node.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public static int GetSetting()
    {
        // Reads the root cache node, which is shared by the whole process.
        return CacheNode.Root.GetLimit();
    }

    /// <summary>
    /// Sets the limit of the root cache node.
    /// </summary>
    /// <param name="limit">The limit.</param>
    public static void SetSetting(int limit)
    {
        // Changes the limit of the process-wide root node, not of a single cache instance.
        CacheNode.Root.SetLimit(limit);
    }
}
