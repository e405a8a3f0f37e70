/// <summary>
/// Represents the style change error.
/// </summary>
internal class InvalidStyleArgumentException : ComparisonException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidStyleArgumentException"/> class.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="reason">The reason.</param>
    public InvalidStyleArgumentException(string propertyName, string reason) : base(MessageSeverity.Error, propertyName, reason)
    {
        // These checks run only after the base constructor has already received both values.
        Guard.ThrowIfNull((object)propertyName, "propertyName");
        Guard.ThrowIfNull((object)reason, "reason");
    }
}
