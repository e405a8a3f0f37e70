/// <summary>
/// Format exception whose message is always one fixed string-table entry.
/// </summary>
internal sealed class InvalidFormatException2 : FormatExceptionBase {
    internal InvalidFormatException2() : base(StringTable.Get(1247618825)) {
    }
}
