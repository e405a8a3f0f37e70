// Signs a finished PDF with the certificate of PdfSaveOptions.DigitalSignatureDetails, through PDFsharp's signature handler (invisible signature on the first page).
namespace ZenbeMex
{
    using System.IO;
    using PdfSharp.Drawing;
    using PdfSharp.Pdf;
    using PdfSharp.Pdf.IO;
    using PdfSharp.Pdf.Signatures;
    using ZenbeMex.Saving;

    internal static class PdfSigner
    {
        internal static byte[] Sign(byte[] pdf, PdfDigitalSignatureDetails details)
        {
            using (PdfDocument document = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Modify))
            {
                DigitalSignatureOptions options = new DigitalSignatureOptions
                {
                    Reason = details.Reason,
                    Location = details.Location,
                    PageIndex = 0,
                    Rectangle = new XRect(0, 0, 0, 0)
                };
                DigitalSignatureHandler.ForDocument(document, new PdfSharpDefaultSigner(details.CertificateHolder.Certificate, PdfMessageDigestType.SHA256, null), options);
                MemoryStream signed = new MemoryStream();
                document.Save(signed, false);
                return signed.ToArray();
            }
        }
    }
}
