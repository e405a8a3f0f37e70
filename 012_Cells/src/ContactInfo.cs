/// <summary>
/// Field-only record of four public string fields with no logic.
/// </summary>
internal sealed class ContactInfo
{
    public string Name;

    public string Email;

    public string Phone;

    public string Address;
}
