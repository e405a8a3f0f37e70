/// <summary>
/// Public string fields for a company's postal address and phone, each null until set.
/// </summary>
internal sealed class Selection
{
    public Selection()
    {
    }

    public string Company;
    public string Street;
    public string City;
    public string Region;
    public string PostalCode;
    public string Country;
    public string Phone;
}
