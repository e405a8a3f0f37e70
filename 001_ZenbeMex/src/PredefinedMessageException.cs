/// <summary>
/// Parameterless exception that always hands one fixed string to ExceptionBase.
/// </summary>
internal sealed class PredefinedMessageException : ExceptionBase
{
    internal PredefinedMessageException() : base("ZenbeMex.lic_v2.xml")
    {
    }
}
