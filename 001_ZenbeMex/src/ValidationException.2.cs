/// <summary>
/// Exception whose message is always one fixed string-table entry.
/// </summary>
internal sealed class ValidationException : ExceptionBase
{
    internal ValidationException() : base(StringTable2.Lookup(-2076442179))
    {
    }
}
