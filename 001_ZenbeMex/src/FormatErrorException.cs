/// <summary>
/// Exception for format errors, created with a fixed message from StringTable.
/// </summary>
internal sealed class FormatErrorException : ErrorBase2
{
    internal FormatErrorException() : base(StringTable.cgza(1247620221))
    {
    }
}
