/*
 * Mirrors a Swiss QR bill from Aspose.BarCode as plain properties and converts it back on request.
 * The internal constructor reads an existing SwissQRCodetext. GetComplexCodetext builds a new
 * codetext from the current property values. Between the two steps, callers can edit the amount,
 * parties and references freely. The source codetext is not touched by those edits, because the
 * addresses are copied into new SwissAddress objects.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using Aspose.BarCode.ComplexBarcode;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class SwissQR : IComplexCodetextProvider
    {
        /// <summary>
        /// The bill's Creditor and Debtor must both be set. Reading a field of a null address here
        /// throws NullReferenceException. The bill's Version is not copied.
        /// </summary>
        internal SwissQR(SwissQRCodetext swissQRCodetext)
        {
            this.Account = swissQRCodetext.Bill.Account;
            this.Amount = swissQRCodetext.Bill.Amount;
            this.Currency = swissQRCodetext.Bill.Currency;
            this.Reference = swissQRCodetext.Bill.Reference;
            this.UnstructuredMessage = swissQRCodetext.Bill.UnstructuredMessage;
            this.BillInformation = swissQRCodetext.Bill.BillInformation;
            // Each address field is copied into a new SwissAddress rather than keeping the library
            // object. Later edits to Creditor or Debtor therefore do not reach the original
            // codetext.
            this.Creditor = new SwissAddress
            {
                Name = swissQRCodetext.Bill.Creditor.Name,
                AddressLine1 = swissQRCodetext.Bill.Creditor.AddressLine1,
                AddressLine2 = swissQRCodetext.Bill.Creditor.AddressLine2,
                Street = swissQRCodetext.Bill.Creditor.Street,
                HouseNo = swissQRCodetext.Bill.Creditor.HouseNo,
                PostalCode = swissQRCodetext.Bill.Creditor.PostalCode,
                Town = swissQRCodetext.Bill.Creditor.Town,
                CountryCode = swissQRCodetext.Bill.Creditor.CountryCode
            };
            this.Debtor = new SwissAddress
            {
                Name = swissQRCodetext.Bill.Debtor.Name,
                AddressLine1 = swissQRCodetext.Bill.Debtor.AddressLine1,
                AddressLine2 = swissQRCodetext.Bill.Debtor.AddressLine2,
                Street = swissQRCodetext.Bill.Debtor.Street,
                HouseNo = swissQRCodetext.Bill.Debtor.HouseNo,
                PostalCode = swissQRCodetext.Bill.Debtor.PostalCode,
                Town = swissQRCodetext.Bill.Debtor.Town,
                CountryCode = swissQRCodetext.Bill.Debtor.CountryCode
            };
        }

        public decimal Amount { get; set; }

        public string Currency { get; set; }

        public string Account { get; set; }

        public SwissAddress Creditor { get; set; }

        public string Reference { get; set; }

        public SwissAddress Debtor { get; set; }

        public string UnstructuredMessage { get; set; }

        public string BillInformation { get; set; }

        /// <summary>
        /// Explicit implementation, reachable only through an IComplexCodetextProvider reference.
        /// Each call builds a fresh codetext, so earlier results are not changed by later property
        /// edits.
        /// </summary>
        IComplexCodetext IComplexCodetextProvider.GetComplexCodetext()
        {
            var qR = new SwissQRCodetext();
            // The version is always set to 2.0, because the constructor never reads it. A bill
            // that is read and then rebuilt comes back as 2.0.
            qR.Bill.Version = Aspose.BarCode.ComplexBarcode.SwissQRBill.QrBillStandardVersion.V2_0;
            qR.Bill.Account = this.Account;
            qR.Bill.Amount = this.Amount;
            qR.Bill.Currency = this.Currency;
            qR.Bill.Reference = this.Reference;
            qR.Bill.UnstructuredMessage = this.UnstructuredMessage;
            qR.Bill.BillInformation = this.BillInformation;
            // Creditor and Debtor must not be null when this runs. A null value here throws
            // NullReferenceException before any codetext is returned.
            qR.Bill.Creditor = new Aspose.BarCode.ComplexBarcode.Address
            {
                Name = this.Creditor.Name,
                AddressLine1 = this.Creditor.AddressLine1,
                AddressLine2 = this.Creditor.AddressLine2,
                Street = this.Creditor.Street,
                HouseNo = this.Creditor.HouseNo,
                PostalCode = this.Creditor.PostalCode,
                Town = this.Creditor.Town,
                CountryCode = this.Creditor.CountryCode
            };
            qR.Bill.Debtor = new Aspose.BarCode.ComplexBarcode.Address
            {
                Name = this.Debtor.Name,
                AddressLine1 = this.Debtor.AddressLine1,
                AddressLine2 = this.Debtor.AddressLine2,
                Street = this.Debtor.Street,
                HouseNo = this.Debtor.HouseNo,
                PostalCode = this.Debtor.PostalCode,
                Town = this.Debtor.Town,
                CountryCode = this.Debtor.CountryCode
            };
            return qR;
        }
    }
}
