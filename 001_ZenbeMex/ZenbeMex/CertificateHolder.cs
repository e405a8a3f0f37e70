// Certificate with private key for signing, read from a PKCS#12 (.pfx) file.
namespace ZenbeMex
{
    using System.Security.Cryptography.X509Certificates;

    public class CertificateHolder
    {
        private CertificateHolder(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        public X509Certificate2 Certificate { get; private set; }

        public static CertificateHolder Create(string fileName, string password)
        {
            return new CertificateHolder(new X509Certificate2(fileName, password, X509KeyStorageFlags.Exportable));
        }
    }
}
