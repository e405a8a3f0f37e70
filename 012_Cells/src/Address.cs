/// <summary>
/// Field-only record of five strings, with no validation or behavior attached.
/// </summary>
internal sealed class Address
{
    internal string Street;

    internal string City;

    internal string State;

    internal string Zip;

    internal string Country;
}
