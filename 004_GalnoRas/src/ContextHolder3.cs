/// <summary>
/// Holds a CSV parse exception, fixed at construction, together with an error-handling mode that
/// can be read and replaced later through the getter and setter.
/// </summary>
internal sealed class ContextHolder3
{
    private readonly CsvParseException error;

    private ErrorHandlingMode mode;

    public ContextHolder3(CsvParseException error, ErrorHandlingMode mode)
    {
        this.error = error;
        this.mode = mode;
    }

    public CsvParseException GetPrimary()
    {
        return error;
    }

    public ErrorHandlingMode GetSecondary()
    {
        return mode;
    }

    public void SetSecondary(ErrorHandlingMode mode)
    {
        this.mode = mode;
    }
}
