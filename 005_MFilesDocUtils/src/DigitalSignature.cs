/*
 * Holds the certificate path, password, reason and location for signing a PDF, and builds fresh
 * signing objects from them on each property read. Password can be set from outside the assembly
 * but read only inside it.
 */
using System.Runtime.InteropServices;

namespace MFiles.DocUtils
{
	[Guid("8BFA85F8-9EDB-434B-AA01-F51154086F7E")]
    public class DigitalSignature
    {
        private string _certPath;
        private string _password;
        private string _reason;
        private string _location;

        public const string PDFFieldName = "M-FilesDigitalSignature";

        public DigitalSignature() { }

        public string Certificate
        {
            get { return _certPath; }
            set { _certPath = value; }
        }

        public string Password
        {
            internal get { return _password; }
            set { _password = value; }
        }

        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

		/// <summary>
		/// Creates the PDF signature details for document saving.
		/// </summary>
		internal ZenbeMex.Saving.PdfDigitalSignatureDetails Details
		{
			get
			{
				// The date here is taken in UTC, while PKCS7 below uses local time.
				var details = new ZenbeMex.Saving.PdfDigitalSignatureDetails();
				details.CertificateHolder = ZenbeMex.CertificateHolder.Create(
					this._certPath,
					this._password
				);
				details.Reason = this._reason;
				details.Location = this._location;
				details.SignatureDate = System.DateTime.Now.ToUniversalTime();
				return details;

			}
		}

		internal DraneZo.Forms.PKCS7 PKCS7
		{
			get
			{
				// A new object is built on every read, so its date is the time of that read.
				var pkcs7 = new DraneZo.Forms.PKCS7(
					this._certPath,
					this._password
				);
				pkcs7.Reason = this._reason;
				pkcs7.Location = this._location;
				pkcs7.Date =  System.DateTime.Now;
				return pkcs7;
			}
		}			
    }
}
