/*
 * Field-only record of four public string fields with no logic.
 */
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class Address2
{
    public string Street;

    public string City;

    public string Region;

    public string PostalCode;
}
