using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace ZenbeMex.RW.Doc.Signatures
{
    /// <summary>
    /// The holder class for certificate.
    /// </summary>
    public class CertificateHolder
    {
        /// <summary>
        /// Set once by the constructor; every public factory below wraps the key holder it builds
        /// here, and the class never replaces it.
        /// </summary>
        private readonly CertificateKeyHolder _holder;

        internal CertificateHolder(CertificateKeyHolder e)
        {
            _holder = e;
        }

        /// <summary>
        /// Provides access to the certificate.
        /// </summary>
        public X509Certificate2 Certificate
        {
            get
            {
                // The holder can only be null through the internal constructor, so a null here
                // yields a null certificate rather than an exception.
                if (_holder == null)
                {
                    return null;
                }

                return _holder.GetCertificate();
            }
        }

        /// <summary>
        /// Creates a new instance of the CertificateHolder class.
        /// </summary>
        /// <param name="certBytes">The certificate raw data with persisted key.</param>
        /// <param name="password">The certificate password.</param>
        /// <returns>The CertificateHolder class instance.</returns>
        public static CertificateHolder Create(byte[] certBytes, SecureString password)
        {
            return new CertificateHolder(CertificateKeyHolder.Create(certBytes, password));
        }

        /// <summary>
        /// Creates a new instance of the CertificateHolder class.
        /// </summary>
        /// <param name="certBytes">Certificate raw data with persisted key.</param>
        /// <param name="password">Certificate password.</param>
        /// <returns>CertificateHolder class instance.</returns>
        public static CertificateHolder Create(byte[] certBytes, string password)
        {
            // Same as the SecureString overload; only the password type differs.
            return new CertificateHolder(CertificateKeyHolder.Create(certBytes, password));
        }

        /// <summary>
        /// Creates a new instance of the CertificateHolder class.
        /// </summary>
        /// <param name="fileName">Certificate file name.</param>
        /// <param name="password">Certificate password.</param>
        /// <returns>CertificateHolder class instance.</returns>
        public static CertificateHolder Create(string fileName, string password)
        {
            // The file is read by CertificateKeyHolder.Create, so any failure to open or parse it
            // surfaces from this call.
            return new CertificateHolder(CertificateKeyHolder.Create(fileName, password));
        }

        /// <summary>
        /// Creates a new instance of the CertificateHolder class.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns>The <see cref="CertificateHolder"/>.</returns>
        [Obsolete("Used for the compatibility with the public API which contains X509Certificate2. X509Certificate2 must have Private key and have the X509KeyStorageFlags.Exportable flag set.")]
        public static CertificateHolder Create(X509Certificate2 certificate)
        {
            // Unlike the other overloads, this wraps an existing certificate instead of loading
            // one from bytes or a file.
            return new CertificateHolder(CertificateKeyHolder.FromCertificate(certificate));
        }

        /// <summary>
        /// Hands the inner key holder to internal signing code, which uses it directly rather than
        /// going through the Certificate property.
        /// </summary>
        internal CertificateKeyHolder GetInstance()
        {
            return _holder;
        }
    }
}
