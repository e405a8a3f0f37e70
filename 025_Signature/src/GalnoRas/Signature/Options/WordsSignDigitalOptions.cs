/*
 * Digital signing options for Words documents that add an internal signature GUID and build a
 * ZenbeMex certificate holder from these options. Each constructor runs Init after the base
 * constructor, which resets the GUID to Guid.Empty. The overloads that take an appearance image
 * then set ImageGuid or ImageStream. CreateCertificateHolder asks the shared certificate-holder
 * helper first and falls back to the certificate of an attached Signature.
 */
using System;
using System.IO;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The digital signature options for words documents
    /// </summary>
    public class WordsSignDigitalOptions : SignDigitalOptions
    {
        /// <summary>
        /// Starts as Guid.Empty from Init and is read and written only through GetSignatureGuid and
        /// SetSignatureGuid.
        /// </summary>
        private Guid _guid;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignDigitalOptions"/> class.
        /// </summary>
        public WordsSignDigitalOptions()
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignDigitalOptions"/> class.
        /// </summary>
        public WordsSignDigitalOptions(string certificateGuid) : base(certificateGuid)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignDigitalOptions"/> class.
        /// </summary>
        public WordsSignDigitalOptions(Stream certificateStream) : base(certificateStream)
        {
            Init();
        }

        public WordsSignDigitalOptions(string certificateGuid, string appearenceImageGuid)
            : base(certificateGuid)
        {
            Init();
            ImageGuid = appearenceImageGuid;
        }

        public WordsSignDigitalOptions(string certificateGuid, Stream appearenceImageStream)
            : base(certificateGuid)
        {
            Init();
            ImageStream = appearenceImageStream;
        }

        public WordsSignDigitalOptions(Stream certificateStream, string appearenceImageGuid)
            : base(certificateStream)
        {
            Init();
            ImageGuid = appearenceImageGuid;
        }

        public WordsSignDigitalOptions(Stream certificateStream, Stream appearenceImageStream)
            : base(certificateStream)
        {
            Init();
            ImageStream = appearenceImageStream;
        }

        private void Init()
        {
            SetSignatureGuid(Guid.Empty);
        }

        internal ZenbeMex.CertificateHolder CreateCertificateHolder()
        {
            // The helper receives these options and Password. If it yields nothing, the raw bytes
            // of Signature.Certificate are tried with the same Password, and null is returned when
            // neither source gives a holder.
            ZenbeMex.CertificateHolder certificateHolder = GetCertificateHolder().GetCertHolder(this, Password);

            if (certificateHolder == null && Signature != null && Signature.Certificate != null)
            {
                certificateHolder = ZenbeMex.CertificateHolder.Create(Signature.Certificate.GetRawCertData(), Password);
            }

            return certificateHolder;
        }

        internal Guid GetSignatureGuid()
        {
            return _guid;
        }

        internal void SetSignatureGuid(Guid value)
        {
            _guid = value;
        }

        /// <summary>
        /// Overrides the base factory so that image options created for this signature are the
        /// Words variant.
        /// </summary>
        internal override SignImageOptions CreateImageOptions()
        {
            return new WordsSignImageOptions();
        }
    }
}
