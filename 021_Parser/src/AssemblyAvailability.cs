using System;

/// <summary>
/// Checks once whether the named type can be loaded; any exception during the check is treated as
/// unavailable.
/// </summary>
internal static class AssemblyAvailability
{
    private static readonly bool available;

    /// <summary>
    /// Runs once per application domain, so the result is fixed for the life of the process.
    /// </summary>
    static AssemblyAvailability()
    {
        try
        {
            bool isAvailable = Type.GetType(ResourceStrings.GetString(844092176)) != null;
            available = isAvailable;
        }
        catch
        {
            available = false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the checked type can be loaded.
    /// </summary>
    public static bool IsAvailable()
    {
        return available;
    }
}
