/// <summary>
/// Checks whether a recognized document contains the required entry.
/// </summary>
internal sealed class ItemMatchValidator : FormatMatcher
{
    /// <summary>
    /// Checks the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="name">The name.</param>
    /// <returns><c>true</c> if the document matches; otherwise, <c>false</c>.</returns>
    public override bool IsMatch(IDrawingDocument context, string name)
    {
        // An unrecognized format fails before the entry lookup. The name argument is not
        // consulted.
        if (!FormatMatcher.IsRecognizedFormat(context))
        {
            return false;
        }

        if (context.Contains(ResourceStrings2.GetString(-923506059)))
        {
            return true;
        }

        return false;
    }
}
