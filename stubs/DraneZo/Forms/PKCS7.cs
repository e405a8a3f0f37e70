// Stand-in for the DraneZo PDF library's PKCS7 signature: a PKCS#12 (.pfx) certificate with its password, signed through PDFsharp.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace DraneZo.Forms
{
    public class PKCS7
    {
        internal readonly X509Certificate2 Certificate;

        public PKCS7(string pfx, string password)
            : this(File.ReadAllBytes(pfx), password)
        {
        }

        public PKCS7(Stream pfx, string password)
            : this(PageDraw.ReadAll(pfx), password)
        {
        }

        private PKCS7(byte[] pfx, string password)
        {
            Certificate = new X509Certificate2(pfx, password, X509KeyStorageFlags.Exportable);
        }

        public string Reason { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// Kept as given; PDFsharp's signer stamps the time of signing itself.
        /// </summary>
        public DateTime Date { get; set; }
    }
}
