/// <summary>
/// Subclass of PatternMatcher whose constructor only forwards the record, stream, context and error
/// handler to the base.
/// </summary>
internal sealed class ConnectionChannel : PatternMatcher
{
    /// <summary>
    /// Constructor
    /// </summary>
    internal ConnectionChannel(DataRecord2 record, StreamRecord stream, ItemContext context, ErrorHandler errorHandler) : base(record, stream, context, errorHandler)
    {
    }
}
