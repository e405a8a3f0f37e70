/// <summary>
/// Field-only record of three string fields with no logic.
/// </summary>
internal sealed class Contact
{
    internal string Name;

    internal string Email;

    internal string Phone;
}
