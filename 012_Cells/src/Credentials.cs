/// <summary>
/// Field-only record of three string fields with no logic.
/// </summary>
internal sealed class Credentials
{
    internal string UserName;

    internal string Password;

    internal string Domain;
}
