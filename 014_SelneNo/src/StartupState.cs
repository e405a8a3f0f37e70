using System;

internal sealed class StartupState
{
    /// <summary>
    /// One static flag for the whole process; Reset has the same effect as SetEnabled(false).
    /// </summary>
    private static bool enabled;

    internal static void Reset()
    {
        enabled = false;
    }

    /// <summary>
    /// Gets the product identifier.
    /// </summary>
    /// <returns>The product identifier.</returns>
    public static string GetProductIdentifier()
    {
        // "Apos" is kept unless primaryLabel starts with "Aspose" and secondaryLabel is non-empty,
        // e.g. "Aspose" and "Imaging" give "SelneNo".
        string result = "Apos";

        if (string.IsNullOrEmpty(SharedResources.primaryLabel) == false)
        {
            if (SharedResources.primaryLabel.StartsWith("Aspose", System.StringComparison.InvariantCulture))
            {
                if (string.IsNullOrEmpty(SharedResources.secondaryLabel) == false)
                {
                    result = SharedResources.primaryLabel + @"." + SharedResources.secondaryLabel;
                }
            }
        }

        return result;
    }

    internal static void SetEnabled(bool value)
    {
        enabled = value;
    }

    internal static bool IsEnabled()
    {
        return enabled;
    }
}
