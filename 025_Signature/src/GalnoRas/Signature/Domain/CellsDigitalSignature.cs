/*
 * Digital signature subclass whose public constructors forward a certificate store and index, or a
 * certificate, to DigitalSignature; the internal one takes an Aspose.Cells digital signature,
 * passes its certificate to the base and copies its comments and sign time.
 */
namespace GalnoRas.Signature.Domain
{
    using Aspose.Cells.DigitalSignatures;

    using System.Security.Cryptography.X509Certificates;

    public class CellsDigitalSignature : DigitalSignature
    {
        public CellsDigitalSignature()
        {
        }

        public CellsDigitalSignature(X509Store store, int index)
            : base(store, index)
        {
        }

        public CellsDigitalSignature(X509Certificate2 certificate)
            : base(certificate)
        {
        }

        internal CellsDigitalSignature(Aspose.Cells.DigitalSignatures.DigitalSignature ds): base(ds.Certificate)
        {
            Comments = ds.Comments;
            SignTime = ds.SignTime;
        }
    }
}
