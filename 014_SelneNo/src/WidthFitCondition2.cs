using System.Drawing;

/// <summary>
/// Represents a condition that holds when the window width is not less than the configured width.
/// </summary>
internal sealed class WidthFitCondition2 : SizeFilter
{
    /// <summary>
    /// Determines whether the window of the specified display settings is at least as wide as the configured width.
    /// </summary>
    /// <param name="settings">The display settings containing the window size.</param>
    /// <returns>
    /// <c>true</c> if the configured width is less than or equal to the window width; otherwise, <c>false</c>.
    /// </returns>
    public override bool MatchesWidth(DisplaySettings settings)
    {
        // The configured width is a float and is compared with the window's integer width.
        float resizeWidth = GetNodeCache().GetSize(); // Configured width
        Size sourceSize = settings.GetWindowSize(); // Width-height of the window
        // An equal width counts as a fit: 800 against 800 is true, while 800.5 against 800 is
        // false.
        return resizeWidth <= sourceSize.Width; // If resizing width <= source width then return true else return false
    }
}
