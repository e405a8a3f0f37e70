/// <summary>
/// Carries no state or behavior; only a public parameterless constructor is declared.
/// </summary>
internal sealed class DefaultHandler4 
{
    public DefaultHandler4() {
    }
}
