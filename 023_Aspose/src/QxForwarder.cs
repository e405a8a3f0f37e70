/// <summary>
/// Record that forwards to another record.
/// </summary>
internal sealed class QxForwarder : Record2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="QxForwarder"/> class.
    /// </summary>
    /// <param name="record">Source record.</param>
    internal QxForwarder(Record2 record)
        : base(record)
    {
    }
}
