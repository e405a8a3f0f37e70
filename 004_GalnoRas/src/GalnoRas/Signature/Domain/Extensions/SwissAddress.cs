/*
 * Holds one party's address lines, street, house number, postal code, town and country code for a
 * Swiss QR bill.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class SwissAddress
    {
        public string Name { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string Street { get; set; }

        public string HouseNo { get; set; }

        public string PostalCode { get; set; }

        public string Town { get; set; }

        public string CountryCode { get; set; }
    }
}
